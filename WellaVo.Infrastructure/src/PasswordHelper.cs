using System.Text.RegularExpressions;

namespace WellaVo.Infrastructure
{
    public class PasswordHelper
    {
        /// <summary>
        /// Blank for empty and Weak for 1 to 7 characters; from 8 characters on, the score is the
        /// count of matched character classes cast to PasswordScore.
        /// </summary>
        public static PasswordScore CheckStrength(string password)
        {
            int score = 0;
            // A null password throws here.
            if (password.Length < 1)
                return PasswordScore.Blank;
            if (password.Length < 8)
                return PasswordScore.Weak;

            if (Regex.IsMatch(password, @"\d")) //check for number
                score++;

            if (Regex.IsMatch(password, @"[a-z]")) //check for a only lower case character
                score++;

            // The class also matches commas, and the leading dot requires the special character
            // not to be the first character.
            if (Regex.IsMatch(password, @".[!,@,#,$,%,^,&,*,?,_,~,-,£,(,)]")) //check for special chars
                score++;

            return (PasswordScore)score;
        }
    }
}
