/*
 * Tests the mechanical wall and the radio on their own, with just the steam prefabs and audio
 * sources they need. The wall test opens and closes the wall and checks each of its five parts'
 * positions. It then closes the wall part way through opening and checks that a new open starts
 * again from the centre's turn. The radio test seeds Random and follows the volume through a song,
 * the static and a drawn song.
 */
using UnityEngine;
using Xunit;

public class MechanicalWallRadioTests : HostTest
{
	[Fact]
	public void WallOpensItsFivePartsAwayAndClosesThemBack()
	{
		// The wall loads these two steam prefabs by path.
		EngineHost.RegisterResource("Prefabs/SteamParticle", new GameObject("Steam"));
		EngineHost.RegisterResource("Prefabs/steamLong", new GameObject("SteamLong"));
		var wall = Obj("MechanicalWall");
		Add<AudioSource>(wall);
		GameObject c = Obj("Central", position: new Vector3(0, 0, 10)), ul = Obj("UL", position: new Vector3(-1, 1, 10)),
			ur = Obj("UR", position: new Vector3(1, 1, 10)), dr = Obj("DR", position: new Vector3(1, -1, 10)), dl = Obj("DL", position: new Vector3(-1, -1, 10));
		var mw = Add<MechanicalWall>(wall, m => { m.Central = c; m.UpperLeft = ul; m.UpperRight = ur; m.DownRight = dr; m.DownLeft = dl; });
		EngineHost.Step();

		mw.open();
		EngineHost.Run(30, 0.05f);
		Assert.False(mw.getIsOpening());
		Assert.False(mw.getIsClosed());
		// After 30 s each part rests at its open position at z 11 and the wall is neither opening
		// nor closed.
		Assert.True(Vector3.Distance(c.transform.position, new Vector3(-8.15f, 8.15f, 11)) < 0.01f);
		Assert.True(Vector3.Distance(ul.transform.position, new Vector3(-9.15f, 9.15f, 11)) < 0.01f);
		Assert.True(Vector3.Distance(ur.transform.position, new Vector3(9.15f, 9.15f, 11)) < 0.01f);
		Assert.True(Vector3.Distance(dr.transform.position, new Vector3(9.15f, -9.15f, 11)) < 0.01f);
		Assert.True(Vector3.Distance(dl.transform.position, new Vector3(-9.35f, -9.15f, 11)) < 0.01f);

		mw.close();
		EngineHost.Run(20, 0.05f);
		Assert.True(mw.getIsClosed());
		// Closing puts every part back exactly at its start, with the centre unrotated.
		Assert.Equal(new Vector3(0, 0, 10), c.transform.position);
		Assert.Equal(new Vector3(-1, 1, 10), ul.transform.position);
		Assert.Equal(new Vector3(1, 1, 10), ur.transform.position);
		Assert.Equal(new Vector3(1, -1, 10), dr.transform.position);
		Assert.Equal(new Vector3(-1, -1, 10), dl.transform.position);
		Assert.Equal(Quaternion.identity, c.transform.rotation);

		// Closed in its second phase, it opens again from the first: the centre turns before any part moves.
		mw.open();
		while (ul.transform.position == new Vector3(-1, 1, 10) && Time.time < 100) EngineHost.Step(0.05f);
		// The loop stops once UL starts to move, so the close comes mid-opening.
		mw.close();
		EngineHost.Run(20, 0.05f);
		Assert.True(mw.getIsClosed());
		mw.open();
		EngineHost.Run(1, 0.05f);
		// 1 s after reopening, neither UL nor the centre has moved.
		Assert.Equal(new Vector3(-1, 1, 10), ul.transform.position);
		Assert.Equal(new Vector3(0, 0, 10), c.transform.position);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RadioPlaysSongAfterSongWithStaticBetween()
	{
		// Seed 2 fixes which song follows the static.
		Random.InitState(2);
		var radio = Obj("RadioModel");
		var source = Add<AudioSource>(radio);
		Add<RadioController>(radio, r =>
		{
			r.staticSound = Clip(0.5f);
			// Every song lasts 1 s and the static 0.5 s, so the whole cycle fits in under 3 s.
			r.song1 = r.song2 = r.song3 = r.song4 = r.song5 = r.song6 = r.song7 = r.song8 = r.song9 = r.song10 = r.song11 = r.song12 = r.forestChill = Clip(1);
		});
		EngineHost.Run(0.5f, 0.05f);
		Assert.True(source.isPlaying); // song10, then after its second the static sound, then a random song
		EngineHost.Run(0.8f, 0.05f);
		Assert.True(source.isPlaying);
		// Volume reads 0.3 at 1.3 s, 0.4 at 2.0 s and 0.3 again at 2.8 s.
		Assert.Equal(0.3f, source.volume);
		EngineHost.Run(0.7f, 0.05f);
		Assert.True(source.isPlaying);
		Assert.Equal(0.4f, source.volume); // the song that seed 2 draws (song4 or song5)
		EngineHost.Run(0.8f, 0.05f);
		Assert.Equal(0.3f, source.volume);
		Assert.Empty(EngineHost.Errors);
	}
}
