// Stand-in for Unity's scene loading: the host builds its scenes as assets, as the engine reads them from scene files.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("host")]
