// Plain stand-in for Mesh Baker's ShaderTextureProperty (DigitalOpus.MB.Core): a shader texture property's name.
namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty
    {
        public string name;
    }
}
