/*
 * Button-set choices with explicit integer values zero through three.
 */
namespace CortexTools3.Services
{
    public enum ButtonType
    { 
        Yes = 0,
        YesNo = 1,
        Ok = 2,
        OkCancel = 3,
    }
}
