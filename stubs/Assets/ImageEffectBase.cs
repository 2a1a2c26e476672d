/*
 * A small working replacement for the third-party asset script ImageEffectBase: the base of camera
 * image effects, holding the effect's shader and the material made from it once, on first use.
 */
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;

    private Material _material;

    protected Material material
    {
        get
        {
            if (_material == null)
            {
                _material = new Material(shader);
            }
            return _material;
        }
    }
}
