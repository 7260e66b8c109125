namespace WellaVo.MasterData
{
    /// <summary>
    /// Whether an advisor is a care-giver company or an employee.
    /// </summary>
    public enum AdvisorTypeEnum
    {
        Company,
        Employee
    }
}
