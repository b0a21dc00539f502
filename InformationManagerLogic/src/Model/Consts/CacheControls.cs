namespace InformationManagerLogic.Model.Consts
{
    /// <summary>
    /// The cache-control value a page's meta settings ask for. The number is what the project
    /// and _meta.xml files store.
    /// </summary>
    public enum CacheControls
    {
        None = 0,
        Public,
        Private,
        NoCache,
        NoStore
    }
}
