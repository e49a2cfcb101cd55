// Stand-in for the studio's picture model: the kinds of pictures, as combinable flags.
using System;
namespace GALVONIX.DesignerModel
{
    [Flags]
    public enum PictureTypes
    {
        NORMAL = 0,
        StandardPicture = 0,
        Picture = 0,
        STARTUP = 1,
        Startup = 1,
        StartupPicture = 1,
        SystemPicture = 2,
        SYSTEM_CREATED = 2,
        NavigationPicture = 4,
        Navigation = 4,
        TemplatePicture = 8,
        Template = 8,
        AutomaticPicture = 16,
        NavigationView = 32,
        DynamicFlag = 64,
        StepLogic = 128,
        PROCESSED = 256,
        SelectionMonitor = 512,
        DisplayObject = 1024,
        PictureTemplate = 2048,
        DisplayObjectTemplate = 4096,
        SceneryPicture = 8192,
        SceneryView = 16384,
        SystemDisplayObject = 32768,
        NetButtonbarScenery = 65536,
        GraphicAssist = 131072,
        AttributeFormat = 262144
    }
}
