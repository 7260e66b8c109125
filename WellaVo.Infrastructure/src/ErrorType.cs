/*
 * Kind of data error: none, missing data, or wrong data type.
 */
namespace WellaVo.Infrastructure
{
    public enum ErrorType
    {
        None = 0,
        MissingData = 1,
        WrongDataType = 2
    }
}
