/*
 * Reading an outer key through the indexer adds an empty inner dictionary, which Count includes,
 * while ContainsKey never adds one.
 */
using Xunit;

public class MultiKeyDictionaryTests
{
    [Fact]
    public void IndexerAddsAnEmptyInnerDictionaryAndContainsKeyNeverAdds()
    {
        MultiKeyDictionary<string, int, bool> dictionary = new MultiKeyDictionary<string, int, bool>();

        Assert.False(dictionary.ContainsKey("a", 1));
        Assert.Empty(dictionary);

        dictionary["a"][1] = true;
        Assert.True(dictionary.ContainsKey("a", 1));
        Assert.False(dictionary.ContainsKey("a", 2));

        Assert.Empty(dictionary["b"]);
        Assert.Equal(2, dictionary.Count);
    }
}
