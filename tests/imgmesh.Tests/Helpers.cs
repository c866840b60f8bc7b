using System.Reflection;
using System.Windows.Forms;
using imgmesh;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace imgmesh.Tests
{
    // reaches the program's private members the way its own forms do
    public static class Helpers
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, All).GetValue(o);
        }

        public static void Set(object o, string name, object v)
        {
            o.GetType().GetField(name, All).SetValue(o, v);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, All).Invoke(o, args);
        }

        // answers the next modal window of the given type (filedlgs, MessageBoxForm) from inside its loop
        public static void Answer(string type, System.Action<Form> act)
        {
            Timer t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                {
                    if (f.GetType().Name != type || !f.Modal) continue;
                    t.Stop();
                    act(f);
                    return;
                }
            };
            t.Start();
        }

        // starts the program as Main does and returns Main Control, its images and window No.1
        public static maincontroll Start(out MeshDisplay[,] dt, out mainform mf)
        {
            Module1.imgprsnm = 0;
            Module1.dstprsnm = 0;
            Module1.dstimgnm = 0;
            maincontroll mc = new maincontroll();
            mc.Show();
            Application.DoEvents();
            dt = Get<MeshDisplay[,]>(mc, "dt");
            mf = Get<mainform[]>(mc, "mflst")[0];
            return mc;
        }
    }
}
