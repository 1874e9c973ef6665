using System.Runtime.CompilerServices;

// The NUnit tests of BB.App.GooglePlay's payment providers make purchases with GooglePlayPurchase's internal constructor.
[assembly: InternalsVisibleTo("BB.App.GooglePlay.Tests")]
