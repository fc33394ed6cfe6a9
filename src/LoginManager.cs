/*
 * Keeps one local account in a file under Application.persistentDataPath. SignUp writes three
 * lines: the username, a Base64 password hash and a Base64 salt, replacing any earlier file.
 * TryLogin reads that file back; on a match it updates LoginInfo and closes the popup, and on any
 * failure it shows the failure text.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class LoginManager : MonoBehaviour
{
    public Text Username;
    public Text Password;
    public GameObject FailedText;
    public GameObject SuccessText;

    public Popup popupToClose;

    private const int PasswordHashIterations = 10000;

    /// <summary>
    /// PBKDF2 through Rfc2898DeriveBytes with 10000 iterations, producing 32 bytes.
    /// </summary>
    private static byte[] HashPassword(string password, byte[] salt)
    {
        using (var kdf = new Rfc2898DeriveBytes(password, salt, PasswordHashIterations))
        {
            return kdf.GetBytes(32);
        }
    }

    private static bool BytesEqual(byte[] a, byte[] b)
    {
        // Different lengths set diff from the start, so they never compare equal. Every byte pair
        // up to the shorter length is still visited, with no early return.
        int diff = a.Length ^ b.Length;
        for (int i = 0; i < a.Length && i < b.Length; i++)
            diff |= a[i] ^ b[i];
        return diff == 0;
    }

    public void SignUp()
    {
        // A fresh random 16-byte salt for each sign-up.
        byte[] salt = new byte[16];
        using (var rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(salt);
        }
        string passwordHash = Convert.ToBase64String(HashPassword(Password.text, salt));
        System.IO.File.WriteAllLines(Application.persistentDataPath + "/loginData", new string[] { Username.text, passwordHash, Convert.ToBase64String(salt) });
        SuccessText.SetActive(true);
        StartCoroutine(CloseLater());
    }
    IEnumerator CloseLater()
    {
        // WaitForSeconds counts scaled time.
        yield return new WaitForSeconds(1);
        popupToClose.Close();
    }

    public void TryLogin()
    {
        try
        {
            string[] userData = System.IO.File.ReadAllLines(Application.persistentDataPath + "/loginData");
            Debug.Log("attempting login, u, udb: "+Username.text+", "+ userData[0]);
            // A file with three or more lines is checked by rehashing with the stored salt; with
            // fewer lines, the second line is compared with the typed text as it is.
            bool passwordMatches = userData.Length >= 3
                ? BytesEqual(HashPassword(Password.text, Convert.FromBase64String(userData[2])), Convert.FromBase64String(userData[1]))
                : Password.text == userData[1];
            // Usernames match case-insensitively through ToLower.
            if (Username.text.ToLower() == userData[0].ToLower() && passwordMatches)
            {

                GameObject.Find("LoginStartText").GetComponent<Text>().text = "Welcome\n" + userData[0];
                LoginInfo.isLoggedIn = true;
                LoginInfo.uname = userData[0];
                popupToClose.Close();
            }
            else
            {
                FailedText.SetActive(true);
            }
        }
        catch (Exception)
        {
            // A missing file, bad Base64 or too few lines all end here.
            FailedText.SetActive(true);

        }
    }
}
