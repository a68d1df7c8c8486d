using System.Runtime.CompilerServices;

// The LorneDex program's Main reads the start flags from SylaZo.CAppStrings, an internal class of
// this library.
[assembly: InternalsVisibleTo("LorneDex")]
