using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests.JalvoZo.Base")]
