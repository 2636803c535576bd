namespace tallaViaCommon.Common.Entity
{
    /// <summary>
    /// An entity that can be turned into its ORM row S.
    /// </summary>
    public interface ICommonEntity<S>
    {
        S ToOrm();
    }
}
