namespace BrivaRex
{
    /// <summary>BrivaRex constants.</summary>
    public static class Constants
    {
        /// <summary>
        /// Pixels per unit for rendering.
        /// </summary>
        public const float PPU = 100;
    }
}
