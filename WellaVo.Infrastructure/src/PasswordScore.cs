/*
 * Ordered password strength levels from Blank at 0 up to Strong at 3.
 */
namespace WellaVo.Infrastructure
{
    public enum PasswordScore
    {
        Blank = 0,
        Weak = 1,
        Medium = 2,
        Strong = 3
    }
}
