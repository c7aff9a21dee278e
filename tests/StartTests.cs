// J1 start-up through the player's scene.
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpLoadsTheCachedOptionsAndShowsTheLoginPage()
    {
        using var f = new LauncherFixture(LauncherFixture.OptionCsv + "10001001,Town,1,1\n20001001,Sedan,2,0\n");
        var scene = f.Start();
        Assert.True(f.Until(() => LauncherManager.instance.lAUNCHER_STATE_TYPE == LAUNCHER_STATE_TYPE.LAUNCHER_START));
        var options = LauncherManager.instance.m_userOptionListData.DicCategortyOption;
        Assert.Equal("Town", Assert.Single(options[OPTION_CATEGORY.Map].ListCategortyOption).option_name);
        Assert.Single(options[OPTION_CATEGORY.EgoVehicle].ListCategortyOption);
        Assert.Contains("[LoginPage/ID]", scene.Screen());
        Assert.False(scene.Dialog(UI_TYPE.SIMULATOR).gameObject.activeSelf);
    }
}
