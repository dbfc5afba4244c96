// Plain stand-in for Easy Build System's builder modes: off, or placing the selected part.
namespace EasyBuildSystem.Scripts.Buildings.Enums.Builder
{
    public enum BuildMode
    {
        None,
        BUILD
    }
}
