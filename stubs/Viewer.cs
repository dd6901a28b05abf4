// Stand-in for the worksheet viewer host program, which is not rebuilt here: only the members that
// Runner.Init.Start calls. The window's caption is the name of the assembly handed to Worksheets.
using System.Reflection;
using System.Windows.Forms;

namespace SMath.Viewer
{
    public class Worksheets
    {
        internal static Assembly Source;

        public Worksheets(Assembly source)
        {
            Source = source;
        }
    }

    public class Viewer : Form
    {
        public Viewer(string file, bool first, bool second, string options)
        {
            Text = Worksheets.Source.GetName().Name;
        }
    }
}
