namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A folder that jobs use, by its name ("Reports", "Temp", ...); Path ends with a separator.
    /// </summary>
    public class SPath : RPEntityBase
    {
        public string PathName { get; set; }
        public string Path { get; set; }

        public static SPath GetByPrimaryKey(string pathName)
        {
            return GetByColumn<SPath>(nameof(PathName), pathName);
        }

        public static SPath GetPath(string pathName)
        {
            return GetByPrimaryKey(pathName);
        }
    }
}
