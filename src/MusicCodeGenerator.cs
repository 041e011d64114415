using UnityEngine;
using System;

/* Generates a code with the structure "HARD PLASTIC - xxxxxxxx", and checks whether a code is the one generated
 * using the current settings.
 * 
 * xxxxxxxx = 8 digits. 
 *    
 *          first digit is between 1 and 6.
 *          .. random digits between 1 and 8 to meet the requested length of digits.
 *          last digit is the requested sum minus the first digit.
 *          
*/

public class MusicCodeGenerator : MonoBehaviour
{
    private static int digitSum = 7;
    // The sum of the first digit and the last digit
    private static string startString = "HARD PLASTIC - ";

	private void Start()
    {

    }

    public static string CreateCode()
    {
        // The 8-digit number fits in an int, since the largest possible value stays below
        // int.MaxValue.
        string result = startString + Cipher(digitSum, 8);
        return result;
    }

    /// <summary>
    /// Builds a number of the given length whose first and last digits add up to sum, and returns
    /// it as an int.
    /// </summary>
    private static int Cipher(int sum, int length)
    {
        // Range with ints excludes the upper bound, so the first digit is 1 to 6 and the last
        // digit (7 minus it) is 6 to 1, never 0.
        int startDigit = UnityEngine.Random.Range(1, 7);
        string numberString = startDigit.ToString();

        // Fills positions 1 to length-2 with digits 1 to 8, so no digit is 0 and the int
        // conversion keeps every place.
        for (int i = 1; i < length - 1; i++)
        {
            int randomNumber = UnityEngine.Random.Range(1, 9);
            numberString += randomNumber.ToString();
        }
        // close the code by adding a digit so the first and the last digit add up to the wished sum
        numberString += (sum - startDigit).ToString();

        Debug.Log("CreateNumberString : " + numberString);

        // Example: start 3, middle 541827, end 4 gives 35418274.
        return Convert.ToInt32(numberString);
    }

    /// <summary>
    /// Only the first and last characters are checked, so any middle characters of any length pass,
    /// e.g. "3x4" for a sum of 7.
    /// </summary>
    private static bool Decipher(int sum, string n)
    {
        char[] chars = n.ToCharArray();
        int startDigit;
        int endDigit;
        // An empty string, or a first or last character that is no digit, is no code.
        if (chars.Length == 0 || !int.TryParse(chars[0].ToString(), out startDigit) || !int.TryParse(chars[chars.Length - 1].ToString(), out endDigit))
            return false;

        Debug.Log("sum " + sum + " string " + n + " startDigit " + startDigit + " endDigit " + endDigit);
        
        if (startDigit + endDigit == sum)
            return true;
        else
            return false;
    }

    /// <summary>
    /// The prefix match is case-sensitive and must include the trailing space.
    /// </summary>
    public static bool CheckCode(string _code)
    {
        Debug.Log("Check code : " + _code);
        if (_code.StartsWith(startString))
        {
            Debug.Log("startString.Substring(startString.Length) : " + _code.Substring(startString.Length));
            string strDigits = _code.Substring(startString.Length);
            return Decipher(digitSum, strDigits);
        }
        else
            return false;
    }
}
