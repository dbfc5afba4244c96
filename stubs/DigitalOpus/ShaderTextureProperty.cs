// Plain stand-in for Mesh Baker's ShaderTextureProperty (DigitalOpus.MB.Core): only named as a parameter type.
namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty
    {
    }
}
