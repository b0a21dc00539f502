namespace InformationManagerLogic
{
    public class Consts
    {
        /// <summary>
        /// Extensions of the image files that ImageLogic numbers and saves.
        /// </summary>
        public static readonly string[] IMAGE_FILES = { ".png", ".jpg", ".jpeg", ".gif" };
    }
}
