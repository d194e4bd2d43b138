using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void StartShowsGameHomeWithTheFetchedAdvert() {
		using (Game game = new Game()) {
			Assert.Equal("Pocket League", Application.loadedLevelName);
			Assert.NotNull(Game.Active("GHGuestButton"));
			Assert.NotNull(Game.Active("GHUserLoginButton"));
			Assert.NotNull(Game.PL);
			// The advert image came from the ad source and replaced the blank sprite.
			Sprite ad = Game.PL.advertGO.GetComponent<SpriteRenderer>().sprite;
			Assert.NotNull(ad);
			Assert.Equal(100, ad.rect.width);
		}
	}
}
