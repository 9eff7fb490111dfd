using Xunit;

// The programs keep static state (PublicApi.Instance, settings): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
