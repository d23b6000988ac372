namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the VideoTextureRendererAbstractBehaviour for Unity integration
    /// </summary>
    public class VideoTextureRenderer : VideoTextureRendererAbstractBehaviour
    {

    }
}
