/*
 * Starts a worksheet viewer whose dependent assemblies are shipped inside this executable as
 * compressed resources. Main hooks Resolver onto AssemblyResolve, then Init.Start builds the
 * worksheet set and runs the viewer window. On each assembly lookup the runtime cannot satisfy,
 * Resolver maps the requested name to a resource key, inflates the stored bytes through
 * Decompress, loads them and caches the result in a dictionary guarded by a lock.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;

namespace Runner
{
    class Program
    {


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The handler is attached first so that the embedded viewer assemblies used by
            // Init.Start can be found when first needed.
            AppDomain.CurrentDomain.AssemblyResolve += Resolver;

            //initialize application and application viewer
   

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Runner.Init.Start();
   
        }


        static Dictionary<string, Assembly> assemblies = new Dictionary<string, Assembly>();
        private static object locker = new object();

        private static Assembly Resolver(object sender, ResolveEventArgs e)
        {
            // Resolve events may arrive on several threads; the lock protects the dictionary and
            // stops one assembly being loaded twice.
            lock (locker)
            {

                string resourceKey = new AssemblyName(e.Name).Name + ".dll";


                // These four requested names are served from resources with different names;
                // matching ignores case.
                if (resourceKey.Equals("ioman.dll", StringComparison.OrdinalIgnoreCase))
                {
                    resourceKey = "SMath.Manager.dll";
                }
                else if (resourceKey.Equals("canvas.dll", StringComparison.OrdinalIgnoreCase))
                {
                    resourceKey = "SMath.Controls.dll";
                }
                else if (resourceKey.Equals("SyLib.dll", StringComparison.OrdinalIgnoreCase))
                {
                    resourceKey = "SMath.Math.Symbolic.dll";
                }
                else if (resourceKey.Equals("NuLib.dll", StringComparison.OrdinalIgnoreCase))
                {

                    resourceKey = "SMath.Math.Numeric.dll";
                }

                if (assemblies.ContainsKey(resourceKey))
                {
                    return assemblies[resourceKey];  //dont load an assembly twice 
                }

                Assembly asm = Assembly.GetExecutingAssembly();
                // Reads the "temp" resource set of this executable with the invariant culture.
                ResourceManager resource = new ResourceManager("temp", asm);
                if (resource == null)
                {
                    MessageBox.Show(String.Format("No Resources found in '{0}'.",
                                                 asm.GetName().Name));
                }
                var buffer = resource.GetObject(resourceKey, CultureInfo.InvariantCulture);
                if (buffer == null)
                {
                    MessageBox.Show(String.Format("No '{0}' found in '{1}'.",
                                                 resourceKey, asm.GetName().Name));
                    // Returning null lets the runtime raise its usual load failure.
                    return null;
                }
                var ret = Assembly.Load(Decompress((byte[])buffer));
                assemblies.Add(resourceKey, ret);
                return ret;
            }
        }

        static byte[] Decompress(byte[] data)
        {
            var output = new MemoryStream();
            using (var compressedStream = new MemoryStream(data))
            using (var decompressor = new DeflateStream(compressedStream, CompressionMode.Decompress, true))
            {
                int nRead;
                byte[] b = new byte[100];
                // Copies 100-byte chunks until Read returns 0 at the end of the stream.
                while ((nRead = decompressor.Read(b, 0, b.Length)) != 0)
                {
                    output.Write(b, 0, nRead);
                }
                // Rewind so the whole inflated content is copied into the result array.
                output.Position = 0;
                byte[] results = new byte[output.Length];
                output.Read(results, 0, results.Length);
                return results;
            }
        }
      
    }




    class Init
    {

        public static void Start()
        {   
            new SMath.Viewer.Worksheets(Assembly.GetExecutingAssembly());
            // Application.Run blocks until the viewer window closes.
            Application.Run(new SMath.Viewer.Viewer(String.Empty, true, true, "")); 
        }
    }
}
