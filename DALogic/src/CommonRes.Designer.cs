namespace DALogic
{
    /// <summary>
    /// Strings shared by the suite's programs, read from CommonRes.resx.
    /// </summary>
    public class CommonRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("DALogic.CommonRes", typeof(CommonRes).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string UnregisteredTestVersion
        {
            get { return ResourceManager.GetString("UnregisteredTestVersion", Culture); }
        }
    }
}
