/*
 * Shortens a string to a maximum length by cutting it and appending dots so the result fits
 * exactly.
 */
namespace WellaVo.Infrastructure
{
    public static class StringExtensions
    {
        public static string ShortenString(this string stringToShorten, int maxLenght, int dotsCount = 2)
        {
            // maxLenght may equal dotsCount, in which case an over-long input becomes only dots.
            if (maxLenght < dotsCount)
            {
                throw new System.ArgumentOutOfRangeException("The number of the dots cannot be larger than the maximum length.");
            }
            if (string.IsNullOrWhiteSpace(stringToShorten))
            {
                throw new System.ArgumentNullException("stringToShorten");
            }

            string dots = new string('.', dotsCount);
            // For example, "Hello World" with 8 and 2 has length 11, so the result is "Hello "
            // plus "..", which is "Hello ..", 8 characters.
            return stringToShorten.Length > maxLenght
                ? stringToShorten.Substring(0, maxLenght - dotsCount) + dots
                : stringToShorten;
        }
    }
}
