/*
 * Starts the program: turns on visual styles and runs the maincontroll form.
 */
using System;
using System.Windows.Forms;

namespace imgmesh
{
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new maincontroll());
		}
	}
}
