/*
 * Operation kinds that a Command carries, numbered from 1 to 7. The value 0, which is the enum's
 * default, has no name.
 */
namespace TuningLibrary.BL.Enum.Shared
{
    public enum CommandType
    {
        ThreePart = 1,
        GraphWrite = 2,
        FlashWrite = 3,
        CloneWrite = 4,
        DeviceSerialisation = 5,
        DeviceClassification = 6,
        FlashQuickWrite = 7
    }
}
