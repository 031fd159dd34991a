using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Crypto : MonoBehaviour
{
    /// <summary>
    /// The lowercase hex SHA-256 of today's date (yyyy-MM-dd), so the promo code changes each day.
    /// </summary>
    public string hash()
    {
        byte[] bytes = SHA256.HashData(Encoding.UTF8.GetBytes(DateTime.Now.ToString("yyyy-MM-dd")));
        return Convert.ToHexString(bytes).ToLower();
    }
}
