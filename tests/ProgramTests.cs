/*
 * Runs Runner.Program through reflection, using its private members. One test runs Main, with an
 * idle handler that records the first open form and closes it so the message loop ends. The other
 * calls Resolver directly: each old name must give the assembly of its current name, and an
 * unknown name must give null.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Runner.Tests
{
    public class ProgramTests
    {
        static readonly Type program = Type.GetType("Runner.Program, Runner", true);

        static Assembly Resolve(string name)
        {
            var resolver = program.GetMethod("Resolver", BindingFlags.NonPublic | BindingFlags.Static);
            // The sender is null and the arguments carry only the name, as when the resolver
            // serves an AssemblyResolve event.
            return (Assembly)resolver.Invoke(null, new object[] { null, new ResolveEventArgs(name) });
        }

        [Fact]
        public void StartOpensTheViewerFromTheEmbeddedLibraries()
        {
            Form first = null;
            Application.Idle += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Keeps the first form seen, and each later idle pass closes whatever form is
                    // open.
                    first = first ?? form;
                    form.Close();
                    return;
                }
            };

            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });

            Assert.Equal("SMath.Viewer.Viewer", first.GetType().FullName);
            Assert.Equal("", first.GetType().Assembly.Location);
            // The stub viewer takes its caption from the assembly handed to Worksheets, so Runner
            // passed its own assembly.
            Assert.Equal("Runner", first.Text);
        }

        [Fact]
        public void OldNamesShareTheAssemblyOfTheCurrentName()
        {
            var names = new[] { "ioman", "SMath.Manager", "canvas", "SMath.Controls", "SyLib", "SMath.Math.Symbolic", "NuLib", "SMath.Math.Numeric" };
            // The names alternate old and current, so a step of two pairs each, for example
            // "ioman" with "SMath.Manager".
            for (int i = 0; i < names.Length; i += 2)
            {
                var old = Resolve(names[i]);
                Assert.Equal(names[i + 1], old.GetName().Name);
                Assert.Same(Resolve(names[i + 1]), old);
            }

            // Closes any form opened while resolving the missing name, so the call can return.
            EventHandler closeMessage = (sender, e) => { foreach (Form form in Application.OpenForms) { form.Close(); return; } };
            Application.Idle += closeMessage;
            Assert.Null(Resolve("Missing"));
            Application.Idle -= closeMessage;
        }
    }
}
