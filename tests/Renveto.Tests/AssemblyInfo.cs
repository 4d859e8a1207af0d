using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// The tests share process-wide state (LOCALAPPDATA, ServiceProvider, the native IM store), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Renveto.Tests.HarnessLastOrderer", "Renveto.Tests")]

namespace Renveto.Tests
{
    /// <summary>
    /// The 001 harness re-registers the native callbacks that the IM SDK registered once at Init, so its collection runs last.
    /// </summary>
    public class HarnessLastOrderer : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.Contains("WChatCPPLib.Harness")).ThenBy(c => c.DisplayName);
        }
    }
}
