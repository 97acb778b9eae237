/*
 * Checks that UpdataCoins adds to the stored coins and shows the new total as two digits in the
 * coin label.
 */
using UnityEngine;
using Xunit;

public class InformationTests
{
	[Fact]
	public void UpdataCoinsAddsToTheStoredTotalAndShowsTwoDigits()
	{
		Play.Level1();
		var info = GameObject.Find("Information").GetComponent<Information>();
		Assert.Equal("777777777", info.TCoints.text);
		PlayerPrefs.SetInt("Coins", 3);
		info.UpdataCoins(4);
		Assert.Equal(7, Library.GetCoins());
		Assert.Equal("07", info.TCoints.text);
	}
}
