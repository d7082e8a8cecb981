using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PelvaNia.Tests")]
