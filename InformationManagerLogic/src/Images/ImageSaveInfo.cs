namespace InformationManagerLogic.Images
{
    public class ImageSaveInfo
    {
        /// <summary>
        /// The file size of the png data
        /// </summary>
        private long _pngSize = -1;
        /// <summary>
        /// The file size of the jpg data
        /// </summary>
        private long _jpgSize = -1;
        public enum EBestFormat
        {
            JPG,
            PNG
        }

        /// <summary>
        /// PNG wins only when strictly smaller, so ties and the unset -1 values both give JPG.
        /// </summary>
        public EBestFormat BestFormat
        {
            get
            {
                if (PngSize < JpgSize)
                {
                    return EBestFormat.PNG;
                }

                return EBestFormat.JPG;
            }
        }

        /// <summary>
        /// The file size of the png image data in kB
        /// </summary>
        public long PngSize
        {
            set => _pngSize = value;
            get => _pngSize;
        }
        /// <summary>
        /// The file size of the jpg image data in kB
        /// </summary>
        public long JpgSize
        {
            set => _jpgSize = value;
            get => _jpgSize;
        }
    }
}
