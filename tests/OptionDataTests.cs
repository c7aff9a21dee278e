// Option data: MData rows per category, option ID parsing, InfoData/InfoDataManager queries, and
// LauncherManager's option calls through the player's scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionDataTests
{
    /// <summary>
    /// The header names every column the category classes read; Rows fills the ones a test leaves
    /// out.
    /// </summary>
    const string Header = "ID,Category,Option Name,Resource,Image,Info,Description Url,Length,Width,Height,Sub Title,simulatortype,Dynamics Level,Spawn Position\n";

    // One row a line: "ID,Category,Name[,Dynamics Level]"; the other columns are filled.
    static List<Dictionary<string, object>> Rows(params string[] rows) => CSVReader.ReadCSV(Header + string.Join("\n", rows.Select(r =>
    {
        string[] c = r.Split(',');
        // The Category text also fills simulatortype, and the spawn position is quoted so that
        // 1,2,3 stays one cell.
        return string.Join(",", c[0], c[1], c[2], "res", "img", "info", "http://d", "4.5", "1.8", "1.5", "sub", c[1], c.Length > 3 ? c[3] : "", "\"1,2,3\"");
    })));

    /// <summary>
    /// The category field is the ID divided by 1000: 10101001 gives 10101.
    /// </summary>
    static Option Opt(long id, string name, int state, int def = 1) =>
        new Option { option_id = (int)id, option_name = name, option_category = (int)(id / 1000), default_value = def, State = state };

    [Theory]
    [InlineData(OPTION_CATEGORY.Map, "Virtual", typeof(MMapData))]
    [InlineData(OPTION_CATEGORY.EgoVehicle, "SUV", typeof(MEgoVehicleData))]
    [InlineData(OPTION_CATEGORY.SurroundVehicle, "Bus", typeof(MSurroundVehicleData))]
    [InlineData(OPTION_CATEGORY.Obstacle, "Effect", typeof(MObstacleData))]
    [InlineData(OPTION_CATEGORY.Pedestrian, "Child", typeof(MPedestrianData))]
    [InlineData(OPTION_CATEGORY.Sensor, "Extra", typeof(MSensorData))]
    [InlineData(OPTION_CATEGORY.Function, "Menu", typeof(MFunctionData))]
    [InlineData(OPTION_CATEGORY.Network, "ERP", typeof(MNetworkData))]
    [InlineData(OPTION_CATEGORY.ScenarioEtc, "SpawnPoint", typeof(MScenarioEtcData))]
    [InlineData(OPTION_CATEGORY.MovingObject, "Animal", typeof(MMovingObjectData))]
    [InlineData(OPTION_CATEGORY.MapObject, "ShadedArea", typeof(MMapObjectData))]
    [InlineData(OPTION_CATEGORY.UsbOption, "SOLVOTIX", typeof(MUsbOptionData))]
    public void LoadDataBuildsTheCategorysClass(OPTION_CATEGORY category, string sub, Type type)
    {
        // Each category's row builds an object of that category's class, carrying over the ID and
        // name, with the Category column as its subcategory.
        MData data = Assert.Single(MData.LoadData(Rows("10101001," + sub + ",Town"), category));
        Assert.IsType(type, data);
        Assert.Equal((10101001L, category, "Town", sub), (data.ID, data.OPTION_CATEGORY, data.option_Name, data.GetSubCategory()));
    }

    [Fact]
    public void LoadDataReadsMapAndVehicleColumnsAndSkipsOtherCategories()
    {
        var map = (MMapData)MData.LoadData(Rows("10101001,digitaltwin,Town"), OPTION_CATEGORY.Map)[0];
        // Category text matches case-insensitively (digitaltwin gives DigitalTwin), the spawn
        // position 1,2,3 gives y = 2, and SensorScale stays 0.
        Assert.Equal((MAP_SUBCATEGORY.DigitalTwin, 2f, 0f), (map.m_SUB_CATEGORY, map.SpawnPosition.y, map.SensorScale));
        var car = (MVehicleData)MData.LoadData(Rows("20101001,Sedan,Car,1:Full:Simple|3:Full"), OPTION_CATEGORY.EgoVehicle)[0];
        // Length comes from the 4.5 column, and the cell 1:Full:Simple|3:Full gives two levels,
        // the second being level 3.
        Assert.Equal((4.5f, 2, 3), (car.Length, car.DynamicsLevel.dynamics.Count, car.DynamicsLevel.dynamics[1].level));

        // A Scenario load keeps one slot per row but leaves it null instead of building an object.
        Assert.Null(Assert.Single(MData.LoadData(Rows("120101001,Standard,Run"), OPTION_CATEGORY.Scenario)));
        // Map and vehicle rows take a missing column as empty; the other categories need theirs.
        var bare = CSVReader.ReadCSV("ID,Category,Option Name\n70101001,Standard,Cam\n");
        Assert.Equal(70101001L, MData.LoadData(bare, OPTION_CATEGORY.Map)[0].ID);
        Assert.Throws<KeyNotFoundException>(() => MData.LoadData(bare, OPTION_CATEGORY.Sensor));
        // ObjectScale 2 and MgeoInterval 5 are read from their own columns and then checked on the
        // copied object.
        var scaled = new MMapData((MMapData)MData.LoadData(CSVReader.ReadCSV("ID,Category,Option Name,ObjectScale,MgeoInterval\n10101001,Virtual,Town,2,5\n"), OPTION_CATEGORY.Map)[0]);
        Assert.Equal((2f, 5f), (scaled.ObjectScale, scaled.MgeoInterval));   // a copy keeps them
    }

    [Theory]
    [InlineData(10101001, OPTION_CATEGORY.Map, 10101, "DigitalTwin")]
    [InlineData(20301002, OPTION_CATEGORY.EgoVehicle, 20301, "Bus")]
    [InlineData(50201001, OPTION_CATEGORY.Pedestrian, 50201, "Child")]
    [InlineData(70101001, OPTION_CATEGORY.Sensor, 70101, "")]
    [InlineData(120101001, OPTION_CATEGORY.Scenario, 120101, "")]
    public void OptionIdNamesItsCategory(long id, OPTION_CATEGORY category, int main, string sub)
    {
        // Dropping three digits gives the main category (10101001 gives 10101), and its digits
        // before the last four pick the category: 1 is Map, 2 EgoVehicle, 5 Pedestrian, 7 Sensor,
        // 12 Scenario.
        Assert.Equal(category, Option.GetCategory(id));
        Assert.Equal(category, Option.OptionMainCategory(main));
        Assert.Equal(main, Option.GetMainCategory(id));
        // Map, EgoVehicle and Pedestrian IDs name a subcategory; Sensor and Scenario IDs give an
        // empty string.
        Assert.Equal(sub, Option.OptionSubCategory(id));
        // The last seven digits are kept and the new category is placed in front: 20301002 %
        // 10000000 = 301002, plus 60000000 gives 60301002.
        Assert.Equal(id % 10000000 + 60000000, Option.GetChangeCategory(id, OPTION_CATEGORY.Function));
    }

    [Theory]
    [InlineData(123, -1)]
    [InlineData(1234567, 1234)]
    public void ShortOptionIdHasNoCategory(long id, int main)
    {
        using var log = new LogCapture();
        // IDs of seven digits or fewer have no category; GetMainCategory gives -1 for 123, but
        // 1234567 / 1000 = 1234.
        Assert.Equal(OPTION_CATEGORY._BEGIN, Option.GetCategory(id));
        Assert.Equal(main, Option.GetMainCategory(id));
        // Below 1000 the result is 0; otherwise the last seven digits stay and Map's 1 is put in
        // front: 1234567 + 10000000 = 11234567.
        Assert.Equal(id < 1000 ? 0 : 11234567, Option.GetChangeCategory(id, OPTION_CATEGORY.Map));
        Assert.Empty(log.Lines);   // the parse failures go to MLog level 1, which prints nothing
    }

    [Theory]
    [InlineData(1, 1, true)]
    [InlineData(3, 1, false)]
    [InlineData(1, 0, false)]
    [InlineData(1, 2, false)]
    public void InfoDataIsOpenByDefaultAndState(int def, int state, bool open)
    {
        // The option is open only when both the default value and the state are 1; default 3 never
        // opens, and state 0 or 2 keeps it shut.
        Assert.Equal(open, new InfoData(null, Opt(10101001, "Town", state, def)).GetOpenCheck());
    }

    [Fact]
    public void SensorOptionValueIsItsSensorCount()
    {
        Option sensor = Opt(70101001, "Cam", 0), map = Opt(10101001, "Town", 0);
        sensor.OptionValue = 4;
        map.OptionValue = 4;
        sensor.State = 0;
        // For a sensor, OptionValue is its sensor count, so GetCount gives 4 and the sensor is
        // open even at state 0; a map's OptionValue is kept apart from its SensorCount, which
        // stays 0.
        Assert.Equal((4, 4, 0), (sensor.OptionValue, new InfoData(null, sensor).GetCount(), map.SensorCount));
        Assert.True(new InfoData(null, sensor).GetOpenCheck());
        Assert.Equal(4, map.OptionValue);
    }

    [Fact]
    public void InfoDataManagerAnswersOpenOptions()
    {
        var resources = new Dictionary<OPTION_CATEGORY, List<MData>>
        {
            [OPTION_CATEGORY.Map] = MData.LoadData(Rows("10101001,DigitalTwin,Town", "10101002,DigitalTwin,City"), OPTION_CATEGORY.Map),
            [OPTION_CATEGORY.EgoVehicle] = MData.LoadData(Rows("20101001,Sedan,Low,1:Full", "20101002,Sedan,High,3:Full", "20101003,Sedan,None"), OPTION_CATEGORY.EgoVehicle),
            [OPTION_CATEGORY.Function] = MData.LoadData(Rows("60101001,Standard,Record"), OPTION_CATEGORY.Function),
        };
        // Ghost has no resource row, City is in state 2, and the sedan None has no dynamics cell.
        var options = new Dictionary<OPTION_CATEGORY, List<Option>>
        {
            [OPTION_CATEGORY.Map] = new List<Option> { Opt(10101001, "Town", 1), Opt(10101002, "City", 2), Opt(10101009, "Ghost", 1) },
            [OPTION_CATEGORY.EgoVehicle] = new List<Option> { Opt(20101001, "Low", 1), Opt(20101002, "High", 1), Opt(20101003, "None", 1) },
            [OPTION_CATEGORY.Function] = new List<Option> { Opt(60101001, "Record", 1) },
        };
        var manager = new InfoDataManager();
        // A coroutine while time stands still (as under the licence warning): each step waits a frame's real time.
        bool done = false;
        IEnumerator Init() { yield return manager.InitData(options, resources); done = true; }
        // The scene is emptied and one frame run before timeScale drops to 0, so the coroutine
        // starts fresh under stopped time.
        Engine.Clear();
        Engine.Tick(1f / 30);
        Time.timeScale = 0;
        new GameObject("Init").AddComponent<MonoBehaviour>().StartCoroutine(Init());
        // Starting the coroutine does not finish InitData; frames have to pass.
        Assert.False(done);
        Assert.True(Engine.RunUntil(() => done));

        Assert.Equal(16, manager.m_dicInfoData.Count);
        // All options that have a resource row are listed, whether open or not: Town and City, but
        // not Ghost.
        Assert.Equal(new[] { 10101001L, 10101002 }, manager.GetAllOptions(OPTION_CATEGORY.Map).Select(x => x.GetDataID()));
        Assert.Equal("Town", manager.GetOpenData(10101001).option_Name);
        // City has a resource but state 2, so the typed open lookups return null for it by ID and
        // by name.
        Assert.Null(manager.GetOpenData<MMapData>(10101002));
        Assert.NotNull(manager.GetOpenData<MMapData>(OPTION_CATEGORY.Map, "Town"));
        Assert.Null(manager.GetOpenData<MMapData>(OPTION_CATEGORY.Map, "City"));
        Assert.Equal(new[] { "Town" }, manager.GetOpenOptions(OPTION_CATEGORY.Map).Select(o => o.option_name));
        Assert.True(manager.GetOpenCheck("Record"));
        Assert.False(manager.GetOpenCheck("City"));

        // Scenario and Etc options live under Function.
        Assert.Equal("Record", Assert.Single(manager.GetOpenInfoDatas(OPTION_CATEGORY.Scenario)).GetOptionName());
        Assert.True(manager.GetOpenCheck(OPTION_CATEGORY.Etc, 60101001));
        Assert.True(manager.GetOpenCheck(OPTION_CATEGORY.Etc, "Record"));

        // Vehicles at a dynamics level: only those whose first level reaches it.
        Assert.Equal(3, manager.GetOpenMDatas<MVehicleData>(OPTION_CATEGORY.EgoVehicle).Count);
        // At level 2, Low (first level 1) is refused both in the list and by ID, and None, which
        // has no level, drops out.
        Assert.Equal("High", Assert.Single(manager.GetOpenMDatas<MVehicleData>(OPTION_CATEGORY.EgoVehicle, 2)).option_Name);
        Assert.Null(manager.GetOpenData(20101001, 2));

        using var log = new LogCapture();
        // An out-of-range category fails the check and logs one red error naming the option.
        Assert.False(manager.GetOpenCheck(OPTION_CATEGORY._END, "Town"));
        Assert.Equal("<color=#FF0000>[ERROR][InfoDataManager] Option Open Check Town / False</color>", Assert.Single(log.Lines));
    }

    [Fact]
    public void LauncherManagerSetsResetsAndFindsOptions()
    {
        // Two Function options (Record with default 1, Replay with default 3) and one Map option,
        // Town.
        using var f = new LauncherFixture(LauncherFixture.OptionCsv + "10101001,Town,10101,1\n60101001,Record,60101,1\n60101002,Replay,60101,3\n");
        f.Start();
        Assert.True(f.Started());
        LauncherManager launcher = LauncherManager.instance;

        launcher.SetOption(60101001, 1);
        launcher.SetOption(60101002, 1);
        launcher.SetOption(10101001, 1);
        // 99101001 has no cached option, and setting it does not throw.
        launcher.SetOption(99101001, 1);
        Assert.True(launcher.CheckOptionID(60101001));
        Assert.False(launcher.CheckOptionID(60101002));   // default 3: never open
        Assert.False(launcher.CheckOptionID(10101001));   // not a function option
        // ResetOptions turns the set state off again, so Record reads as closed.
        launcher.ResetOptions();
        Assert.False(launcher.CheckOptionID(60101001));

        // Map resources are put in by hand; GetData returns the same object by Option and by ID,
        // and null for an ID with no resource row.
        launcher.m_dicResourceData[OPTION_CATEGORY.Map] = MData.LoadData(Rows("10101001,DigitalTwin,Town"), OPTION_CATEGORY.Map);
        Option town = launcher.m_userOptionListData.DicCategortyOption[OPTION_CATEGORY.Map].ListCategortyOption[0];
        Assert.Equal("Town", launcher.GetData(town).option_Name);
        Assert.Same(launcher.GetData(town), launcher.GetData(10101001L));
        Assert.Null(launcher.GetData(60101001L));
    }
}
