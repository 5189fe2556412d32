/*
 * Declares an empty internal class; Timer therefore fully qualifies XNA's SoundEffect.
 */
namespace KitchenTimer
{
    internal class SoundEffect
    {
        public SoundEffect()
        {
        }
    }
}
