/*
 * Checks the collection unlock table on a bare SaveData. Reads outside the table are false, and
 * setting pair (3,7) grows the outer list to four entries while neighbouring pairs stay false.
 */
using Xunit;

public class SaveDataTests
{
	[Fact]
	public void CollectionUnlocksGrowToAnyPairAndReadLockedOutsideTheList()
	{
		var save = new SaveData();
		save.collectionUnlocks = new System.Collections.Generic.List<System.Collections.Generic.List<bool>>();
		Assert.False(save.GetCollectionUnlock(3, 7));
		save.SetCollectionUnlock(3, 7, true);
		Assert.True(save.GetCollectionUnlock(3, 7));
		Assert.False(save.GetCollectionUnlock(3, 6));
		Assert.False(save.GetCollectionUnlock(2, 7));
		Assert.Equal(4, save.collectionUnlocks.Count);
	}
}
