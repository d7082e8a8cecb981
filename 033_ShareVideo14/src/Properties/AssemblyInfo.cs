using System.Runtime.CompilerServices;

// The test project drives FBService and TranscodingHandlerData, which stay internal.
[assembly: InternalsVisibleTo("PelvaNia.Tests")]
