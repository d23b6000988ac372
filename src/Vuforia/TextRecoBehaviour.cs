namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the TextRecoAbstractBehaviour for Unity integration
    /// </summary>
    public class TextRecoBehaviour : TextRecoAbstractBehaviour
    {
    }
}
