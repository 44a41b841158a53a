namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>A width and height in pixels, as the SDK passes view and resolution sizes.</summary>
    public struct ElbelixSize
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public ElbelixSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
