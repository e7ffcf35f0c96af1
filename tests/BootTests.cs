using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	// The title prefab is an engine scene that is not here: the host puts a blank one in its place.
	public BootTests() : base("Scene_Title")
	{
	}

	[Fact]
	public void SceneManagerStartFadesToTheTitle()
	{
		SceneManager scene = SingletonCustom<SceneManager>.Instance;

		PlayerLoop.Run(3f);

		Assert.Equal(SceneManager.SceneType.TITLE, Get(scene, "mNowScene"));
		Assert.NotNull(((GameObject[])Get(scene, "mSceneObject"))[(int)SceneManager.SceneType.TITLE]);
		Assert.False(scene.GetFadeFlg());
	}
}
