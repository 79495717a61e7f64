using System.Text.RegularExpressions;
using UnityEngine;

public class WinAlert : MonoBehaviour
{
    public static bool IsEmail(string email)
    {
        return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }
}
