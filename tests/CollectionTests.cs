/*
 * Walks the collection screens by pressing their buttons: from the grid of faces that have
 * unlocked pairs, down to one face's rows and one pair's page, then back. A second test opens a
 * page directly, giving it a matching face and accessory id through ExtraData.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CollectionTests : GameTest
{
	[Fact]
	public void TheCollectionIsWalkedDownToOnePairAndBack()
	{
		Boot();
		foreach (int[] pair in new[] { new[] { 5, 5 }, new[] { 5, 1 }, new[] { 5, 0 }, new[] { 2, 3 } }) {
			Save.SetCollectionUnlock(pair[0], pair[1], true);
		}
		Load("CollectionScene");
		// Four pairs are unlocked, yet the asserted counts are 3 of 361 overall and 2 of 19 for
		// face 5.
		Assert.Equal("3/361(0%)", Find<CollectionTable>().CompLabel.text);
		CollectionCell[] cells = Object.FindObjectsOfType<CollectionCell>();
		Assert.Equal(new[] { 2, 5 }, cells.Select(c => c.faceId));
		CollectionCell cell = cells[1];
		Assert.Equal("きいろ種", cell.NameLabel.text);
		Assert.Equal("2/19", cell.CompLabel.text);

		cell.ViewButton.onClick.Invoke();
		Arrive("CollectionFaceScene");
		Assert.Equal("3/20(15%)", Find<CollectionFaceTable>().CompLabel.text);
		CollectionFaceRow[] rows = Object.FindObjectsOfType<CollectionFaceRow>();
		Assert.Equal(new[] { "きいろゆっくり", "きいろしろ" }, rows.Select(r => r.NameLabel.text));

		rows[1].ViewButton.onClick.Invoke();
		Arrive("CollectionFaceAcceScene");
		CharaCollectionPage page = Find<CharaCollectionPage>();
		Assert.Equal("きいろしろ", page.NameLabel.text);
		Assert.Equal("star01", page.Star.sprite.name);
		Assert.Equal("基本売価：300銭", page.PriceLabel.text);

		Press("BackButton/Button");
		Arrive("CollectionFaceScene");
		Assert.Equal(2, Object.FindObjectsOfType<CollectionFaceRow>().Length);
		Press("BackButton/Button");
		Arrive("CollectionScene");
		Assert.Equal(2, Object.FindObjectsOfType<CollectionCell>().Length);
	}

	[Fact]
	public void AMatchingPairIsPricedAtFourTimesItsFace()
	{
		Boot();
		// The page reads its face and accessory ids from ExtraData, so a frame is pushed and
		// filled before the scene loads.
		ExtraData.Instance.PushExtra();
		ExtraData.Instance.PutExtra("faceId", 5).PutExtra("acceId", 5);
		Load("CollectionFaceAcceScene");
		Assert.Equal("基本売価：800銭", Find<CharaCollectionPage>().PriceLabel.text);
		Assert.Equal("star02", Find<CharaCollectionPage>().Star.sprite.name);
	}
}
