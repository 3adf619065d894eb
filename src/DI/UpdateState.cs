/*
 * Holds one boolean Flag, which is true when the object is created.
 */
namespace UIArt01.DI;

internal class UpdateState
{
    public bool Flag { get; set; }

    public UpdateState()
    {
        Flag = true;
    }
}
