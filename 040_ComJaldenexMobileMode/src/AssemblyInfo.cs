using System.Runtime.CompilerServices;

// The tests reach the offline store's internals (repository set-up, DBManager, the sync engine's helpers).
[assembly: InternalsVisibleTo("MobileMode.Tests")]
[assembly: InternalsVisibleTo("Offsite.Tests")]
