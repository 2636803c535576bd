/*
 * Error names that a service reports in msg instead of an exception message.
 */
namespace tallaViaCommon.Common.EnumType
{
    public enum EDbError
    {
        DB_CONCURRENCY_ERROR
    }
}
