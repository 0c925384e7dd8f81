/*
 * The black screen shown when a player stuck in geometry is put down: a FadeToBlack whose Go plays
 * its curve on the screen image.
 */
public class BlackScreen : FadeToBlack
{
    public void Go()
    {
        Play();
    }
}
