using System.Runtime.CompilerServices;

// The first commit's NUnit tests of 010 make purchases with GooglePlayPurchase's internal constructor.
[assembly: InternalsVisibleTo("BB.App.GooglePlay.Tests")]
