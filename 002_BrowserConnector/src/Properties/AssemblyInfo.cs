using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("ZalleRia")]
[assembly: AssemblyProduct("BrowserConnector")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: ComVisible(false)]

// The Guid names the machine-wide mutex that keeps a second ZalleRia.exe from running.
[assembly: Guid("6F1C2B7E-3A44-4E0B-9D2A-8C51E7B0A913")]

[assembly: InternalsVisibleTo("BrowserConnector.Tests")]
