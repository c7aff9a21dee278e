/*
 * Builds typed option records from rows of string-keyed dictionaries and pairs them with per-user
 * option state. LoadData picks one subclass factory for the requested category, and that factory
 * reads named columns from each row, converting most of them through CommonFunc. Every subclass
 * constructor stores its subcategory enum and also writes the enum's name into the shared
 * m_StrSubCategory, so GetSubCategory works on the base type. Option holds per-user values and
 * decodes numeric IDs by cutting their decimal digits into category, subcategory and trailing
 * parts. InfoData joins one MData with one Option: name, ID and category come from the record,
 * while counts and the open check come from the option.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the fields common to every option category. Each concrete subclass passes its fixed
/// category to the protected constructor, stores its own subcategory enum, and fills
/// m_StrSubCategory with that enum's name.
/// </summary>
public class MData
{
    public long ID;

    /// <summary>
    /// The concrete subclasses pass a fixed value here rather than reading it from the row, so for
    /// records built by LoadData it matches the factory that made them.
    /// </summary>
    public OPTION_CATEGORY OPTION_CATEGORY;

    public string option_Name;
    public string image;

    public string resource;
    // 설명 String
    public string info;
    // 설명 URL
    public string DescriptionURL;

    /// <summary>
    /// Starts as string.Empty and is overwritten in every subclass constructor with the subcategory
    /// enum's ToString() name. Both GetSubCategory overloads read it, so later changes to a public
    /// m_SUB_CATEGORY field are not reflected here.
    /// </summary>
    protected string m_StrSubCategory = string.Empty;
    /// <summary>
    /// Sets only the shared fields. It is protected, so records can only be created through a
    /// subclass. Note the argument order: resource comes before image, and the description URL
    /// comes last.
    /// </summary>
    protected MData(   long _ID
                    ,  OPTION_CATEGORY _OPTION_CATEGORY
                    ,  string _option_Name
                    ,  string _resource
                    ,  string _image
                    ,  string _info    
                    ,  string _DescriptionURL)
    {
        ID = _ID;
        OPTION_CATEGORY = _OPTION_CATEGORY;
        option_Name = _option_Name;
        resource = _resource;
        info = _info;
        image = _image;
        DescriptionURL = _DescriptionURL;
    }
    
    /// <summary>
    /// Returns one entry per input row, in input order. The single category argument chooses the
    /// factory for every row, so a table must hold rows of one kind. An empty list gives an empty
    /// result, and a null list throws at datas.Count. Rows with missing or malformed columns fail
    /// in whatever way the chosen factory fails.
    /// </summary>
    public static List<MData> LoadData(List<Dictionary<string, object>> _datas, OPTION_CATEGORY _category)
    {
        // This is only an alias of the caller's list; nothing is copied, and the rows are read but
        // never changed.
        List<Dictionary<string, object>> datas = _datas;

        List<MData> result = new List<MData>();

        for (int i = 0; i < datas.Count; ++i)
        {
            // Reset to null on each pass, so a category with no case below leaves this row's entry
            // null instead of reusing the previous row's record.
            MData _data = null;
            
            // The switch sits inside the loop, but _category does not change between rows, so
            // every row goes to the same factory.
            switch(_category)
            {
                case OPTION_CATEGORY.Map:
                    _data = MMapData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.EgoVehicle:
                    _data = MEgoVehicleData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.SurroundVehicle:
                    _data = MSurroundVehicleData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.Pedestrian:
                    _data = MPedestrianData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.Obstacle:
                    _data = MObstacleData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.Sensor:
                    _data = MSensorData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.Function:
                    _data = MFunctionData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.Network:
                    _data = MNetworkData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.ScenarioEtc:
                    _data = MScenarioEtcData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.UsbOption:
                    _data = MUsbOptionData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.MovingObject:
                    _data = MMovingObjectData.Create(datas[i]);
                    break;
                case OPTION_CATEGORY.MapObject:
                    _data = MMapObjectData.Create(datas[i]);
                    break;
            }
            
            // The entry is added even when it is null, so result.Count always equals datas.Count
            // and result[i] corresponds to datas[i].
            result.Add(_data);
        }
        
        return result;
    }

    /// <summary>
    /// Converts the stored subcategory name back into an enum through CommonFunc.GetEnum. T should
    /// be the enum type the subclass stored, for example MAP_SUBCATEGORY for an MMapData.
    /// </summary>
    public T GetSubCategory<T>()
    {
        return CommonFunc.GetEnum<T>(m_StrSubCategory);
    }

    /// <summary>
    /// Returns the raw name with no conversion, which helps callers that hold only the base type
    /// and do not know which subcategory enum applies.
    /// </summary>
    public string GetSubCategory()
    {
        return m_StrSubCategory;
    }
}

// 맵 옵션
public class MMapData : MData
{
    // 차량 크기 반영
    public float VehicleScale;

    // 생성 좌표
    public Vector3 SpawnPosition;
    /// <summary>
    /// Parsed from the "Spawn Rotation" column with the same CommonFunc.GetVector3 conversion used
    /// for SpawnPosition.
    /// </summary>
    public Vector3 SpawnRotation;

    // Spawn 시 위치 보정
    public Vector3d Offset;
    /// <summary>
    /// Read as plain text from the "Offset Type" column and kept next to Offset; nothing in this
    /// class interprets it.
    /// </summary>
    public string OffsetType;

    // Sensor Scale 값 보정
    public float SensorScale;

    /// <summary>
    /// This value is copied into m_StrSubCategory once, in the constructor. Assigning the field
    /// afterwards does not change what GetSubCategory returns.
    /// </summary>
    public MAP_SUBCATEGORY m_SUB_CATEGORY;

    /// <summary>
    /// Read from the "ObjectScale" column, whose key has no space, unlike most other keys in this
    /// table.
    /// </summary>
    public float ObjectScale;

    /// <summary>
    /// Read from the "MgeoInterval" column, another key written without a space.
    /// </summary>
    public float MgeoInterval;

    /// <summary>
    /// _VehicleSize fills VehicleScale, and the category is fixed to Map. Parameter order differs
    /// from the field order, so callers must follow this signature exactly.
    /// </summary>
    public MMapData(   long _ID
                    ,  MAP_SUBCATEGORY _SUB_CATEGORY
                    ,  string _option_Name
                    ,  string _resource
                    ,  string _image
                    ,  string _info
                    ,  float _VehicleSize
                    ,  Vector3 _SpawnPosition
                    ,  Vector3 _SpawnRotation
                    ,  string _DescriptionURL
                    ,  Vector3d _Offset
                    ,  string _OffsetType
                    ,  float _SensorScale
                    ,  float _ObjectScale
                    ,  float _MgeoInterval)
        : base( _ID
             ,  OPTION_CATEGORY.Map
             ,  _option_Name
             ,  _resource
             ,  _image
             ,  _info
             ,  _DescriptionURL
             )
    {
        m_SUB_CATEGORY = _SUB_CATEGORY;
        VehicleScale = _VehicleSize;
        SpawnPosition = _SpawnPosition;
        SpawnRotation = _SpawnRotation;
        Offset = _Offset;
        OffsetType = _OffsetType;
        SensorScale = _SensorScale;

        // This must run after m_SUB_CATEGORY is assigned; otherwise ToString would produce the
        // enum's default name instead of this row's subcategory.
        m_StrSubCategory = m_SUB_CATEGORY.ToString();

        ObjectScale = _ObjectScale;
        MgeoInterval = _MgeoInterval;
    }

    /// <summary>
    /// Copies every field of another MMapData and forces the category to Map. The subcategory
    /// string is rebuilt from the copied enum rather than copied directly, so it always matches
    /// m_SUB_CATEGORY in the new object.
    /// </summary>
    public MMapData(MMapData mapData)
    : base(  mapData.ID
             ,  OPTION_CATEGORY.Map
             ,  mapData.option_Name
             ,  mapData.resource
             ,  mapData.image
             ,  mapData.info
             ,  mapData.DescriptionURL
             )
    {
        m_SUB_CATEGORY = mapData.m_SUB_CATEGORY;
        VehicleScale = mapData.VehicleScale;
        SpawnPosition = mapData.SpawnPosition;
        SpawnRotation = mapData.SpawnRotation;
        Offset = mapData.Offset;
        OffsetType = mapData.OffsetType;
        SensorScale = mapData.SensorScale;

        m_StrSubCategory = m_SUB_CATEGORY.ToString();

        ObjectScale = mapData.ObjectScale;
        MgeoInterval = mapData.MgeoInterval;
    }


    /// <summary>
    /// Looks up every column through CommonFunc.CheckValueData, not by indexing the dictionary
    /// directly as the obstacle and later factories do. VehicleScale is never read from the row and
    /// is always 0f on records built here.
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        // Argument positions follow the constructor: image comes before info, and the literal 0f
        // lands in _VehicleSize.
        return new MMapData(
                                CommonFunc.Getlong(CommonFunc.CheckValueData(data, "ID"))
                            ,   CommonFunc.GetEnum<MAP_SUBCATEGORY>(CommonFunc.CheckValueData(data, "Category"))
                            ,   CommonFunc.CheckValueData(data, "Option Name")
                            ,   CommonFunc.CheckValueData(data, "Resource")
                            ,   CommonFunc.CheckValueData(data, "Image")
                            ,   CommonFunc.CheckValueData(data, "Info")
                            ,   0f
                            ,   CommonFunc.GetVector3(CommonFunc.CheckValueData(data, "Spawn Position"))
                            ,   CommonFunc.GetVector3(CommonFunc.CheckValueData(data, "Spawn Rotation"))
                            ,   CommonFunc.CheckValueData(data, "Description Url")
                            ,   CommonFunc.GetVector3d(CommonFunc.CheckValueData(data, "Offset"))
                            ,   CommonFunc.CheckValueData(data, "Offset Type")
                            ,   CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Sensor Scale"))
                            ,   CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "ObjectScale"))
                            ,   CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "MgeoInterval"))
                        );
    }
}

// EGO 차량 키
public class MVehicleData : MData
{
    /// <summary>
    /// This value is copied into m_StrSubCategory only in the constructor, like the map
    /// subcategory, so later assignments are not seen by GetSubCategory.
    /// </summary>
    public VEHICLE_SUBCATEGORY m_SUB_CATEGORY;

    public float Length;
    public float Width;
    public float Height;

    public float Wheelbase;
    public float FrontOverhang;
    public float RearOverhang;
    
    public float WheelRadius;

    /// <summary>
    /// Holds the list object the constructor received. The caller's DynamicsLevelList is shared
    /// with this record, not copied, so changes through either reference affect both.
    /// </summary>
    public DynamicsLevelList DynamicsLevel;

    /// <summary>
    /// This is the only vehicle constructor that takes the category as an argument. The ego and
    /// surround subclasses fix it to EgoVehicle or SurroundVehicle and forward everything else
    /// unchanged.
    /// </summary>
    public MVehicleData(   long _ID
                        ,  OPTION_CATEGORY _OPTION_CATEGORY
                        ,  VEHICLE_SUBCATEGORY _SUB_CATEGORY
                        ,  string _option_Name
                        ,  string _resource
                        ,  string _image
                        ,  string _info
                        ,  float _Length
                        ,  float _Width
                        ,  float _Height
                        ,  float _Wheelbase
                        ,  float _FrontOverhang
                        ,  float _RearOverhang
                        ,  float _WheelRadius
                        ,  string _DescriptionURL
                        ,  DynamicsLevelList _DynamicsLevel)
    : base( _ID
            , _OPTION_CATEGORY
            , _option_Name
            , _resource
            , _image
            , _info
            , _DescriptionURL
            )
    {
        m_SUB_CATEGORY = _SUB_CATEGORY;
        Length = _Length;
        Width = _Width;
        Height = _Height;
        Wheelbase = _Wheelbase;
        FrontOverhang = _FrontOverhang;
        RearOverhang = _RearOverhang;
        WheelRadius = _WheelRadius;

        // Runs after m_SUB_CATEGORY is set, so the stored name is this row's subcategory.
        m_StrSubCategory = m_SUB_CATEGORY.ToString();

        DynamicsLevel = _DynamicsLevel;
    }
}

/// <summary>
/// Adds no fields. It differs from MSurroundVehicleData only in the fixed category and in which
/// factory LoadData calls.
/// </summary>
public class MEgoVehicleData : MVehicleData
{
    /// <summary>
    /// Forwards every argument to MVehicleData in the same order, inserting
    /// OPTION_CATEGORY.EgoVehicle as the second argument.
    /// </summary>
    public MEgoVehicleData( long _ID
                        ,  VEHICLE_SUBCATEGORY _SUB_CATEGORY
                        ,  string _option_Name
                        ,  string _resource
                        ,  string _image
                        ,  string _info    
                        , float _Length
                        , float _Width
                        , float _Height
                        , float _Wheelbase
                        , float _FrontOverhang
                        , float _RearOverhang
                        , float _WheelRadius
                        ,  string _DescriptionURL
                        ,  DynamicsLevelList _DynamicsLevel)
    : base( _ID
            , OPTION_CATEGORY.EgoVehicle
            , _SUB_CATEGORY
            , _option_Name
            , _resource
            , _image
            , _info
            , _Length
            , _Width
            , _Height
            , _Wheelbase
            , _FrontOverhang
            , _RearOverhang
            ,  _WheelRadius
            , _DescriptionURL
            , _DynamicsLevel
            )
    {
    }

    /// <summary>
    /// Reads the same columns as MSurroundVehicleData.Create, so a single row shape parses as
    /// either kind. "WheelRadius" has no space, while "Front Overhang" and "Rear Overhang" do.
    /// "Dynamics Level" goes through CommonFunc.GetDynamicsLevel to build the list.
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        return new MEgoVehicleData(
                                    CommonFunc.Getlong(CommonFunc.CheckValueData(data, "ID"))
                                    ,  CommonFunc.GetEnum<VEHICLE_SUBCATEGORY>(CommonFunc.CheckValueData(data, "Category"))
                                    ,  CommonFunc.CheckValueData(data, "Option Name")
                                    ,  CommonFunc.CheckValueData(data, "Resource")
                                    ,  CommonFunc.CheckValueData(data, "Image")
                                    ,  CommonFunc.CheckValueData(data, "Info")
                                    ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Length"))
                                    ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Width"))
                                    ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Height"))
                                    ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Wheelbase"))
                                    ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Front Overhang"))
                                    ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Rear Overhang"))
                                    ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "WheelRadius"))
                                    ,  CommonFunc.CheckValueData(data, "Description Url")
                                    ,  CommonFunc.GetDynamicsLevel(CommonFunc.CheckValueData(data, "Dynamics Level"))
                                );
    }
}

// SUR 차량 키
public class MSurroundVehicleData : MVehicleData
{
    /// <summary>
    /// Identical in shape to the ego constructor, with OPTION_CATEGORY.SurroundVehicle inserted as
    /// the category.
    /// </summary>
    public MSurroundVehicleData( long _ID
                        ,  VEHICLE_SUBCATEGORY _SUB_CATEGORY
                        ,  string _option_Name
                        ,  string _resource
                        ,  string _image
                        ,  string _info
                        , float _Length
                        , float _Width
                        , float _Height
                        , float _Wheelbase
                        , float _FrontOverhang
                        , float _RearOverhang
                        , float _WheelRadius
                        ,  string _DescriptionURL
                        , DynamicsLevelList __DynamicsLevel)
        : base( _ID
                , OPTION_CATEGORY.SurroundVehicle
                , _SUB_CATEGORY
                , _option_Name
                ,  _resource
                , _image
                , _info
                , _Length
                , _Width
                , _Height
                , _Wheelbase
                , _FrontOverhang
                , _RearOverhang
                ,  _WheelRadius
                , _DescriptionURL
                , __DynamicsLevel
                )
    {
    }

    /// <summary>
    /// Uses the same column names and conversions as the ego factory. Only the resulting category
    /// differs, which comes from the constructor.
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        return new MSurroundVehicleData(
                                        CommonFunc.Getlong(CommonFunc.CheckValueData(data, "ID"))
                                        ,  CommonFunc.GetEnum<VEHICLE_SUBCATEGORY>(CommonFunc.CheckValueData(data, "Category"))
                                        ,  CommonFunc.CheckValueData(data, "Option Name")
                                        ,  CommonFunc.CheckValueData(data, "Resource")
                                        ,  CommonFunc.CheckValueData(data, "Image")
                                        ,  CommonFunc.CheckValueData(data, "Info")
                                        ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Length"))
                                        ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Width"))
                                        ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Height"))
                                        ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Wheelbase"))
                                        ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Front Overhang"))
                                        ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "Rear Overhang"))
                                        ,  CommonFunc.Getfloat(CommonFunc.CheckValueData(data, "WheelRadius"))
                                        ,  CommonFunc.CheckValueData(data, "Description Url")
                                        ,  CommonFunc.GetDynamicsLevel(CommonFunc.CheckValueData(data, "Dynamics Level"))
                                    );
    }
}

// 장애물 키 
public class MObstacleData : MData
{
    // 바운딩 박스 크기
    OBSTACLE_SUBCATEGORY m_SUB_CATEGORY;

    /// <summary>
    /// Bounding box dimensions are lower-case here, unlike the Length, Width and Height fields on
    /// vehicles.
    /// </summary>
    public   float length;
    public float width;
    public float height;

    /// <summary>
    /// Length, width and height come before info in this signature, unlike the other subclasses
    /// where info follows image. Callers must match this order.
    /// </summary>
    public MObstacleData(   long _ID
                        ,  OBSTACLE_SUBCATEGORY _SUB_CATEGORY
                        ,  string _option_Name
                        ,  string _resource
                        ,  string _image
                        ,  float _length
                        ,  float _width
                        ,  float _height
                        ,  string _info
                        ,  string _DescriptionURL)
        : base( _ID
                ,  OPTION_CATEGORY.Obstacle
                ,  _option_Name
                ,  _resource
                ,  _image
                ,  _info
                ,  _DescriptionURL
                )
    {
        m_SUB_CATEGORY = _SUB_CATEGORY;
        length = _length;
        width = _width;
        height = _height;

        // Fills the shared name after the private enum is set. Since that field is private,
        // GetSubCategory is the only way outside code can read the subcategory.
        m_StrSubCategory = m_SUB_CATEGORY.ToString();
    }

    /// <summary>
    /// Indexes the dictionary directly, so a missing key throws KeyNotFoundException and a null
    /// value throws NullReferenceException at ToString. Every value goes through ToString first, so
    /// numbers stored as non-string objects are converted to text before CommonFunc parses them.
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        return new MObstacleData(   CommonFunc.Getlong(data["ID"].ToString())
                                    ,   CommonFunc.GetEnum<OBSTACLE_SUBCATEGORY>(data["Category"].ToString())
                                    ,  data["Option Name"].ToString()
                                    ,  data["Resource"].ToString()
                                    ,  data["Image"].ToString()
                                    ,   CommonFunc.Getfloat(data["Length"].ToString())
                                    ,   CommonFunc.Getfloat(data["Width"].ToString())
                                    ,   CommonFunc.Getfloat(data["Height"].ToString())
                                    ,  data["Info"].ToString()
                                    ,  data["Description Url"].ToString()
                                    );
    }
}

// 보행자 키 
public class MPedestrianData : MData
{
    // 바운딩 박스 크기
    Pedstrain_SUBCATEGORY m_SUB_CATEGORY;

    /// <summary>
    /// Same three bounding box fields as MObstacleData, filled from the same column names.
    /// </summary>
    public float length;
    public float width;
    public float height;

    /// <summary>
    /// Shares the obstacle parameter order, with the three dimensions placed between image and
    /// info.
    /// </summary>
    public MPedestrianData( long _ID
                        ,  Pedstrain_SUBCATEGORY _SUB_CATEGORY
                        ,  string _option_Name
                        ,  string _resource
                        ,  string _image
                        ,  float _length
                        , float _width
                        ,  float _height
                        ,  string _info
                        ,  string _DescriptionURL)
        : base( _ID
                ,  OPTION_CATEGORY.Pedestrian
                ,  _option_Name
                ,  _resource
                ,  _image
                ,  _info
                ,  _DescriptionURL
                )
    {
        m_SUB_CATEGORY = _SUB_CATEGORY;
        length = _length;
        width = _width;
        height = _height;

        m_StrSubCategory = m_SUB_CATEGORY.ToString();
    }

    /// <summary>
    /// Reads exactly the obstacle column set and fails the same way on a missing key or null value,
    /// because it indexes the dictionary directly.
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        return new MPedestrianData( CommonFunc.Getlong(data["ID"].ToString())
                                    ,   CommonFunc.GetEnum<Pedstrain_SUBCATEGORY>(data["Category"].ToString())
                                    ,  data["Option Name"].ToString()
                                    ,  data["Resource"].ToString()
                                    ,  data["Image"].ToString()
                                    ,   CommonFunc.Getfloat(data["Length"].ToString())
                                    ,   CommonFunc.Getfloat(data["Width"].ToString())
                                    ,   CommonFunc.Getfloat(data["Height"].ToString())
                                    ,  data["Info"].ToString()
                                    , data["Description Url"].ToString()
                                    );
    }
}

// 센서 키 
public class MSensorData : MData
{
    /// <summary>
    /// Public here, but it is still mirrored into m_StrSubCategory only in the constructor.
    /// </summary>
    public Sensor_SUBCATEGORY m_SUB_CATEGORY;

    /// <summary>
    /// Read from the "Sub Title" column. Sensor is the only category with this extra text field.
    /// </summary>
    public string SubTitle;

    /// <summary>
    /// Takes _SubTitle between info and the description URL; otherwise the shape is the same as the
    /// common base arguments.
    /// </summary>
    public MSensorData(   long _ID
                        ,  Sensor_SUBCATEGORY _SUB_CATEGORY
                        ,  string _option_Name
                        ,  string _resource
                        ,  string _image
                        ,  string _info    
                        ,  string _SubTitle
                        , string _DescriptionURL)
        : base( _ID
                ,  OPTION_CATEGORY.Sensor
                ,    _option_Name
                    ,  _resource
                    ,  _image
                ,    _info
                , _DescriptionURL
                )
    {
        SubTitle = _SubTitle;

        m_SUB_CATEGORY = _SUB_CATEGORY;
        m_StrSubCategory = m_SUB_CATEGORY.ToString();
    }

    /// <summary>
    /// Requires a "Sub Title" column in addition to the common ones, and throws
    /// KeyNotFoundException on any missing key.
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        return new MSensorData( CommonFunc.Getlong(data["ID"].ToString())
                                ,   CommonFunc.GetEnum<Sensor_SUBCATEGORY>(data["Category"].ToString())
                                ,  data["Option Name"].ToString()
                                ,  data["Resource"].ToString()
                                ,  data["Image"].ToString()
                                ,  data["Info"].ToString()
                                ,  data["Sub Title"].ToString()
                                , data["Description Url"].ToString()
                                );
    }
}

// 기능 키 
public class MFunctionData : MData
{
    public Function_SUBCATEGORY m_SUB_CATEGORY;

    /// <summary>
    /// Carries only the common fields plus its subcategory.
    /// </summary>
    public MFunctionData(  long _ID
                        ,  Function_SUBCATEGORY _SUB_CATEGORY
                        ,  string _option_Name
                        ,  string _resource
                        ,  string _image
                        ,  string _info
                        ,  string _DescriptionURL)
        : base( _ID
                ,  OPTION_CATEGORY.Function
                ,  _option_Name
                ,  _resource
                ,  _image
                ,  _info
                ,  _DescriptionURL)
    {
        m_SUB_CATEGORY = _SUB_CATEGORY;

        m_StrSubCategory = m_SUB_CATEGORY.ToString();
    }

    /// <summary>
    /// Reads the common column set: "ID", "Category", "Option Name", "Resource", "Image", "Info",
    /// "Description Url".
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        return new MFunctionData(   CommonFunc.Getlong(data["ID"].ToString())
                                    ,   CommonFunc.GetEnum<Function_SUBCATEGORY>(data["Category"].ToString())
                                    ,  data["Option Name"].ToString()
                                    ,  data["Resource"].ToString()
                                    ,  data["Image"].ToString()
                                    ,  data["Info"].ToString()
                                    , data["Description Url"].ToString()
                                    );
    }
}

// 네트워크 키 
public class MNetworkData : MData
{
    /// <summary>
    /// Private, so callers read this subcategory only through GetSubCategory or
    /// GetSubCategory&lt;T&gt;.
    /// </summary>
    Network_SUBCATEGORY m_SUB_CATEGORY;

    public MNetworkData(   long _ID
                        ,  Network_SUBCATEGORY _SUB_CATEGORY
                        ,  string _option_Name
                        ,  string _resource
                        ,  string _image
                        ,  string _info
                        ,  string _DescriptionURL)
        : base( _ID
                ,  OPTION_CATEGORY.Network
                ,  _option_Name
                ,  _resource
                ,  _image
                ,  _info
                ,  _DescriptionURL)
    {
        m_SUB_CATEGORY = _SUB_CATEGORY;

        m_StrSubCategory = m_SUB_CATEGORY.ToString();
    }

    /// <summary>
    /// Uses the same common column set and direct indexing as the function factory.
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        return new MNetworkData(    CommonFunc.Getlong(data["ID"].ToString())
                                    ,   CommonFunc.GetEnum<Network_SUBCATEGORY>(data["Category"].ToString())
                                    ,  data["Option Name"].ToString()
                                    ,  data["Resource"].ToString()
                                    ,  data["Image"].ToString()
                                    ,  data["Info"].ToString()
                                    , data["Description Url"].ToString()
                                    );
    }
}

// 시나리오 기타 키 
public class MScenarioEtcData : MData
{
    /// <summary>
    /// Mirrored into m_StrSubCategory once, in the constructor.
    /// </summary>
    public ScenarioEtc_SUBCATEGORY m_SUB_CATEGORY;

    public MScenarioEtcData(   long _ID
                        ,  ScenarioEtc_SUBCATEGORY _SUB_CATEGORY
                        ,  string _option_Name
                        ,  string _resource
                        ,  string _image
                        ,  string _info
                        ,  string _DescriptionURL)
        : base( _ID
                ,  OPTION_CATEGORY.ScenarioEtc
                ,  _option_Name
                ,  _resource
                ,  _image
                ,  _info
                ,  _DescriptionURL)
    {
        m_SUB_CATEGORY = _SUB_CATEGORY;

        m_StrSubCategory = m_SUB_CATEGORY.ToString();
    }

    /// <summary>
    /// Same common columns; the "Category" text is converted with ScenarioEtc_SUBCATEGORY as the
    /// target enum.
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        return new MScenarioEtcData(    CommonFunc.Getlong(data["ID"].ToString())
                                    ,   CommonFunc.GetEnum<ScenarioEtc_SUBCATEGORY>(data["Category"].ToString())
                                    ,  data["Option Name"].ToString()
                                    ,  data["Resource"].ToString()
                                    ,  data["Image"].ToString()
                                    ,  data["Info"].ToString()
                                    , data["Description Url"].ToString()
                                    );
    }
}

// USB 키 
public class MUsbOptionData : MData
{
    /// <summary>
    /// Filled from the row's "simulatortype" column, not from "Category" as the other factories do.
    /// </summary>
    public UsbOption_SUBCATEGORY m_SUB_CATEGORY;

    /// <summary>
    /// Holds the raw "Category" text without any enum conversion, so any string from the row is
    /// accepted.
    /// </summary>
    public string strItemSubCategory = string.Empty;

    /// <summary>
    /// Resource, image, info and the description URL are always string.Empty for this category;
    /// only the ID, name and two category values come from the row.
    /// </summary>
    public MUsbOptionData(  long _ID
                          , UsbOption_SUBCATEGORY _SUB_CATEGORY
                          , string _option_Name
                          , string _strsubCategory)
        : base(_ID
             , OPTION_CATEGORY.UsbOption
             , _option_Name
             , string.Empty
             , string.Empty
             , string.Empty
             , string.Empty
               )
    {
        m_SUB_CATEGORY = _SUB_CATEGORY;
        strItemSubCategory = _strsubCategory;
        // The shared name comes from the enum parsed from "simulatortype", so GetSubCategory
        // returns that value and not strItemSubCategory.
        m_StrSubCategory = m_SUB_CATEGORY.ToString();
    }

    public static MData Create(Dictionary<string, object> data)
    {
        // Needs only four columns: "ID", "simulatortype", "Option Name" and "Category". A missing
        // key throws KeyNotFoundException.
        return new MUsbOptionData(CommonFunc.Getlong(data["ID"].ToString())
                                      , CommonFunc.GetEnum<UsbOption_SUBCATEGORY>(data["simulatortype"].ToString())
                                      , data["Option Name"].ToString()
                                      , data["Category"].ToString());
    }
}

// 교통류 오브젝트 데이터
public class MMovingObjectData : MData
{
    /// <summary>
    /// Mirrored into m_StrSubCategory once, in the constructor.
    /// </summary>
    public MovingObject_SUBCATEGORY m_SUB_CATEGORY;

    public MMovingObjectData(   long _ID
                            ,  MovingObject_SUBCATEGORY _SUB_CATEGORY
                            ,  string _option_Name
                            ,  string _resource
                            ,  string _image
                            ,  string _info
                            ,  string _DescriptionURL)
        : base(_ID
                ,  OPTION_CATEGORY.MovingObject
                ,  _option_Name
                ,  _resource
                ,  _image
                ,  _info
                ,  _DescriptionURL)
    {
        m_SUB_CATEGORY = _SUB_CATEGORY;

        m_StrSubCategory = m_SUB_CATEGORY.ToString();
    }

    /// <summary>
    /// Same common column set as the function factory, converted with MovingObject_SUBCATEGORY.
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        return new MMovingObjectData(  CommonFunc.Getlong(data["ID"].ToString())
                                    ,   CommonFunc.GetEnum<MovingObject_SUBCATEGORY>(data["Category"].ToString())
                                    ,  data["Option Name"].ToString()
                                    ,  data["Resource"].ToString()
                                    ,  data["Image"].ToString()
                                    ,  data["Info"].ToString()
                                    , data["Description Url"].ToString()
                                );
    }
}

// 맵 오브젝트 데이터
public class MMapObjectData : MData
{
    
    /// <summary>
    /// Mirrored into m_StrSubCategory once, in the constructor.
    /// </summary>
    public MapObject_SUBCATEGORY m_SUB_CATEGORY;

    public MMapObjectData(   long _ID
                            ,  MapObject_SUBCATEGORY _SUB_CATEGORY
                            ,  string _option_Name
                            ,  string _resource
                            ,  string _image
                            ,  string _info
                            ,  string _DescriptionURL)
        : base(  _ID
                ,  OPTION_CATEGORY.MapObject
                ,  _option_Name
                ,  _resource
                ,  _image
                ,  _info
                ,  _DescriptionURL)
    {
        m_SUB_CATEGORY = _SUB_CATEGORY;

        m_StrSubCategory = m_SUB_CATEGORY.ToString();
    }

    /// <summary>
    /// Same common column set, converted with MapObject_SUBCATEGORY.
    /// </summary>
    public static MData Create(Dictionary<string, object> data)
    {
        return new MMapObjectData( CommonFunc.Getlong(data["ID"].ToString())
                                    ,   CommonFunc.GetEnum<MapObject_SUBCATEGORY>(data["Category"].ToString())
                                    ,  data["Option Name"].ToString()
                                    ,  data["Resource"].ToString()
                                    ,  data["Image"].ToString()
                                    ,  data["Info"].ToString()
                                    , data["Description Url"].ToString()
                                    );
    }
}

/// <summary>
/// Marked serializable so field-based serializers include its public fields. It defaults to bUSB
/// false and an empty Password.
/// </summary>
[System.Serializable]
public class Addition_Option
{
    public bool bUSB = false;

    public UsbOption_SUBCATEGORY UsbOption_SUBCATEGORY;

    public string Password = string.Empty;
}

/// <summary>
/// Groups the user's options per category. Each key maps to a wrapper that owns a list, and the
/// dictionary starts empty rather than null.
/// </summary>
public class UserOptionListData
{
    // 유저 정보 [ Category: GroupInfo ]
    public Dictionary<OPTION_CATEGORY, UserOptionListDataList> DicCategortyOption = new Dictionary<OPTION_CATEGORY, UserOptionListDataList>();
}

[System.Serializable]
public class UserOptionListDataList
{
    /// <summary>
    /// Starts as an empty list, so callers can add to it without a null check.
    /// </summary>
    public List<Option> ListCategortyOption = new List<Option>();
}

[System.Serializable]
public class Option
{
    public int option_id;
    /// <summary>
    /// Decoded by OptionMainCategory, which expects the category digits followed by exactly four
    /// more digits.
    /// </summary>
    public int option_category;
    public string option_name = string.Empty;
    /// <summary>
    /// GetOpenCheck treats the value 3 as closing the option regardless of OptionValue.
    /// </summary>
    public int default_value;

    // 서버로 부터 받아오는 ST
    public int State;

    // 센서 카운트
    public int SensorCount;

    /// <summary>
    /// Routes one logical value to two fields. Sensor options use SensorCount, and every other
    /// category uses State.
    /// </summary>
    public int OptionValue
    {
        get
        {
            int value = State;
            // Every read decodes option_category again. A value with fewer than five digits makes
            // Substring throw, because the category part would have negative length.
            if (OptionMainCategory(option_category) == OPTION_CATEGORY.Sensor)
            {
                value = SensorCount;
            }
            return value;
        }
        set
        {
            // State is written for every category, so after a set on a sensor option State and
            // SensorCount hold the same number.
            State = value;
            if (OptionMainCategory(option_category) == OPTION_CATEGORY.Sensor)
            {
                SensorCount = State;
            }
        }
    }

    /// <summary>
    /// Splits the decimal digits as category, then two subcategory digits, then two trailing
    /// digits. Example: 10305 gives "1", "03" and "05", so the result is (OPTION_CATEGORY)1.
    /// </summary>
    public static OPTION_CATEGORY OptionMainCategory(int value)
    {
        string src = value.ToString();
        // Everything except the last four digits is the category, so the category part may have
        // any number of digits.
        string strCategory = src.Substring(0, src.Length - 4);
        string strSubCategory = src.Substring(src.Length - 4, 2);
        string strID = src.Substring(src.Length - 2);

        // Each part goes through int.Parse, so a format error in any of the three parts throws,
        // even though only the category decides the result.
        int category = int.Parse(strCategory);
        int subcategory = int.Parse(strSubCategory);
        int id = int.Parse(strID);

        // The cast checks nothing: a number with no named OPTION_CATEGORY member is still returned
        // as that numeric value.
        return (OPTION_CATEGORY)category;
    }

    /// <summary>
    /// Expects a long ID made of category digits, four more digits, then three trailing digits. The
    /// trailing three are dropped first. Example: 12034007 becomes "12034", giving category "1" and
    /// subcategory "20".
    /// </summary>
    public static string OptionSubCategory(long value)
    {
        string src = value.ToString();
        // Once the three trailing digits are removed, the layout matches what OptionMainCategory
        // parses. An ID with fewer than eight digits leaves an empty category part, and int.Parse
        // throws on it.
        src = src.Substring(0, src.Length - 3);
        string strCategory = src.Substring(0, src.Length - 4);
        string strSubCategory = src.Substring(src.Length - 4, 2);

        int subcategory = int.Parse(strSubCategory);
           int category = int.Parse(strCategory);

        // subcategory string value
        string strsubCategory = string.Empty;
        // Only Map, the two vehicle categories, Obstacle, Pedestrian and Network are named. Any
        // other category returns string.Empty.
        switch ((OPTION_CATEGORY)category)
        {
            case OPTION_CATEGORY.Map:
                // Casting an undefined number to an enum and calling ToString yields the number as
                // text, for example "20", not a member name.
                strsubCategory = ((MAP_SUBCATEGORY)subcategory).ToString();
                break;
            case OPTION_CATEGORY.EgoVehicle:
            case OPTION_CATEGORY.SurroundVehicle:
                strsubCategory = ((VEHICLE_SUBCATEGORY)subcategory).ToString();
                break;
            case OPTION_CATEGORY.Obstacle:
                strsubCategory = ((OBSTACLE_SUBCATEGORY)subcategory).ToString();
                break;
            case OPTION_CATEGORY.Pedestrian:
                strsubCategory = ((Pedstrain_SUBCATEGORY)subcategory).ToString();
                break;
            case OPTION_CATEGORY.Network:
                strsubCategory = ((Network_SUBCATEGORY)subcategory).ToString();
                break;
        }

        return strsubCategory;
    }

    /// <summary>
    /// Uses the same digit layout as OptionSubCategory, but catches every exception and logs it
    /// instead of throwing. Example: 12034007 becomes "12034", giving category 1.
    /// </summary>
    public static OPTION_CATEGORY GetCategory(long ID)
    {
        // Returned unchanged when parsing fails, so callers can test for _BEGIN to detect a
        // malformed ID.
        OPTION_CATEGORY _CATEGORY = OPTION_CATEGORY._BEGIN;

        string strID = ID.ToString();

        try
        {
            // Removes the three trailing digits; the remaining last four digits are then excluded
            // from the category on the next line.
            strID = strID.Substring(0, strID.Length - 3);

            _CATEGORY = (OPTION_CATEGORY)int.Parse(strID.Substring(0, strID.Length - 4));
        }
        catch (System.Exception exception)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("OPTION_CATEGORY Parse Error {0} / {1} ", ID, exception.ToString()));
        }
        return _CATEGORY;
    }

    /// <summary>
    /// Returns the ID without its last three digits, so the result still includes the four
    /// subcategory digits. Example: 12034007 gives 12034.
    /// </summary>
    public static int GetMainCategory(long ID)
    {
        string strID = ID.ToString();

        try
        {
            int parseNum = 0;
            // An ID with fewer than three digits makes Substring throw, which is caught below. A
            // failed parse falls through to -1 as well.
            if (MParse.TryParse(strID.Substring(0, strID.Length - 3), out parseNum, false))
            {
                return parseNum;
            }
        }
        catch (System.Exception exception)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("OPTION_CATEGORY Parse Error {0} / {1} ", ID, exception.ToString()));
        }
        // -1 means the ID could not be cut or parsed; success returns a number read from digits,
        // which is never negative for non-negative IDs.
        return -1;
    }

    // ID의 앞자리 일부분을 _ChangeedCATEGORY으로 변경
    public static long GetChangeCategory(long ID, OPTION_CATEGORY _ChangeedCATEGORY)
    {
        // Stays 0 when any step throws, so 0 is the failure result.
        long changedID = 0;

        int category = 0;

        OPTION_CATEGORY _ToCategory = _ChangeedCATEGORY;

        string strToID = ID.ToString();
        string strID = ID.ToString();

        try
        {
            strToID = strToID.Substring(0, strToID.Length - 3);

            string orignalSubCategory = strToID.Substring(0, strToID.Length - 4);

            category = (int)_ToCategory;

            // Joins the new category number, the four middle digits and the original last three
            // digits as text, which keeps leading zeros in the middle. Example: 12034007 with
            // category 5 gives "5" + "2034" + "007" = 52034007.
            changedID = long.Parse(category.ToString() + strToID.Substring(strToID.Length - 4) + strID.Substring(strID.Length - 3));
        }
        catch (System.Exception exception)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("OPTION_CATEGORY Parse Error {0} / {1} ", ID, exception.ToString()));
        }
        return changedID;
    }
}

[System.Serializable]
public class NetworktoOption
{
    /// <summary>
    /// ID defaults to 0 and state to 0 until filled by deserialization or by code.
    /// </summary>
    public long ID = 0;
    public int state = 0;
}

[System.Serializable]
public class NetworktoOptionList
{
    /// <summary>
    /// A status number together with a list of ID and state pairs; the list is not initialized, so
    /// it is null until assigned.
    /// </summary>
    public int result;
    public List<NetworktoOption> data;
}

/// <summary>
/// Serializable container whose optionList is null until assigned, like the network list above.
/// </summary>
[System.Serializable]
public class LocalServerInfo
{
    public string userId;
    public string password;
    public long expireTime;
    public List<LocalServerOption> optionList;
}

[System.Serializable]
public class LocalServerOption
{
    /// <summary>
    /// Uses int IDs, while MData uses long IDs.
    /// </summary>
    public int optionId;
    public string optionName;
    public int status;
}

/// <summary>
/// One dynamics level with its ego and npc status strings.
/// </summary>
public class DynamicsLevel
{
    public int level = 0;
    public DynamicsStatus status;

    public DynamicsLevel(int _level , string _statusEgo , string _statusNPC)
    {
        level = _level;
        // A new DynamicsStatus is created for each level, so levels never share a status object.
        status = new DynamicsStatus();
        status.ego = _statusEgo;
        status.npc = _statusNPC;
    }
}

public class DynamicsStatus
{
    public string ego;
    public string npc;
}

public class DynamicsLevelList
{
   /// <summary>
   /// Starts as an empty list, so the parameterless constructor produces a usable, empty object.
   /// </summary>
   public List<DynamicsLevel> dynamics = new List<DynamicsLevel>();

    public DynamicsLevelList() {}
    public DynamicsLevelList(List<DynamicsLevel> _dynamics)
    {
        // Keeps the caller's list by reference. Passing null replaces the empty default with null.
        dynamics = _dynamics;
    }
}

/// <summary>
/// Pairs one parsed record with one user option. Every accessor dereferences one of the two, so a
/// null mData, such as a null entry from LoadData, or a null option throws NullReferenceException.
/// </summary>
public class InfoData
{
    public MData mData;

    public Option option;

    /// <summary>
    /// Stores both references as given; nothing is copied or checked.
    /// </summary>
    public InfoData(MData _mData, Option _option)
    {
        mData = _mData;
        option = _option;
    }

    /// <summary>
    /// Reads from the record, not from option.option_id, so the two IDs are never compared here.
    /// </summary>
    public long GetDataID()
    {
        return mData.ID;
    }

    public OPTION_CATEGORY GetCategory()
    {
        return mData.OPTION_CATEGORY;
    }

    /// <summary>
    /// Forwards to MData.GetSubCategory&lt;T&gt;. T must be the subcategory enum that mData's
    /// concrete type stored.
    /// </summary>
    public T GetSubCategory<T>()
    {
        return mData.GetSubCategory<T>();
    }

    public string GetSubCategory()
    {
        return mData.GetSubCategory();
    }

    public string GetOptionName()
    {
        return mData.option_Name;
    }

    /// <summary>
    /// Open only when default_value is not 3 and OptionValue is positive and not 2. Examples:
    /// OptionValue 1 or 5 gives true; 0 or 2 gives false; default_value 3 gives false for any
    /// value.
    /// </summary>
    public bool GetOpenCheck()
    {
        bool result = true;


        // OptionValue is read up to twice, and each read decodes option_category again. For sensor
        // options the count tested is SensorCount.
        result = option.default_value !=  3
        && option.OptionValue > 0 
        && option.OptionValue != 2;

        return result;
    }

    /// <summary>
    /// For sensor options this returns SensorCount; for every other category it returns State.
    /// </summary>
    public int GetCount()
    {
        return option.OptionValue;
    }
}
