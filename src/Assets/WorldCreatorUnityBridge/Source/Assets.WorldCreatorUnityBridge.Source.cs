/*
 * Lists material types as explicitly numbered members from 0 through 5.
 */
namespace Assets.WorldCreatorUnityBridge.Source
{
    public enum MaterialType
    {
        Standard = 0,
        Specular = 1,
        Diffuse = 2,
        HDRP = 3,
        LWRP = 4,
        Custom = 5
    }
}
