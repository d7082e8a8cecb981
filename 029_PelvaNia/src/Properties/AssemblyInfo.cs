using System.Runtime.CompilerServices;

// The tests reach the program's internal classes (CmdLineParser, ReadOnlySettings, Settings, UsabilityWriter).
[assembly: InternalsVisibleTo("PelvaNia.Tests")]
