/*
 * Two states of a pressable control; Release is 0 and Pressed is 1.
 */
namespace PbAreas
{
    public enum ConditionControlStatus
    {
        Release,
        Pressed
    }
}
