/*
 * Names the two motor kinds, pan and tilt.
 */
namespace SymeBex.Models
{
    #region MOTORS
    public enum MotorTypes
    {
        Pan,
        Tilt
    }
    #endregion
}
