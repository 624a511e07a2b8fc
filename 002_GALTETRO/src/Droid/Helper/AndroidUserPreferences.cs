/*
 * Stores app settings in one private SharedPreferences file. Every value is encrypted as a string
 * before it is written and decrypted on read. Numbers and booleans are written with ToString and
 * parsed back with Convert, so each typed getter should only read keys written by the matching
 * setter. Every setter commits synchronously, so the value has been stored by the time the call
 * returns.
 */
using Android.App;
using Android.Content;
using Newtonsoft.Json;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(GALTETRO.Droid.Helper.AndroidUserPreferences))]
namespace GALTETRO.Droid.Helper
{
    public class AndroidUserPreferences : IUserPreferences
    {
        public static bool fromSplash;
        /// <summary>
        /// Every setter stores the output of this instance's Encrypt, and every getter passes the
        /// stored text to its Decrypt.
        /// </summary>
        GALTETRO.Encryption.Encryption EncryptionModel = new Encryption.Encryption();

        public string GetString(string key)
        {
            try
            {
                ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private);
                // A missing key reads as an empty string, which is still passed through Decrypt.
                string valloc = sharedPreferences.GetString(key, "");
                return EncryptionModel.Decrypt(valloc);
            }
            catch (Exception)
            {
                // This catch only rethrows, so errors reach the caller unchanged.
                throw;
            }

        }

        public void SetString(string key, string value)
        {
            try
            {
                ISharedPreferencesEditor editor = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private).Edit();
                // A null value is stored the same way as an empty string, so the two cannot be
                // told apart on read.
                editor.PutString(key, EncryptionModel.Encrypt(value ?? ""));
                // Commit writes synchronously, so a GetString right after this call sees the new
                // value.
                editor.Commit();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public float GetFloat(string key)
        {
            ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private);
            string valloc = sharedPreferences.GetString(key, "");
            string value = EncryptionModel.Decrypt(valloc);

            return (float)Convert.ToDouble(string.IsNullOrEmpty(value) ? "0" : value);
        }

        public void SetFloat(string key, float value)
        {
            ISharedPreferencesEditor editor = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private).Edit();
            editor.PutString(key, EncryptionModel.Encrypt(value.ToString()));
            editor.Commit();
        }

        public int GetInt(string key)
        {
            ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private);
            string valloc = sharedPreferences.GetString(key, "");
            string value = EncryptionModel.Decrypt(valloc);
            // Empty decrypted text gives 0. Text that is not an integer makes Convert.ToInt32
            // throw FormatException.
            return !string.IsNullOrEmpty(value) ? Convert.ToInt32(value) : 0;
        }

        public void SetInt(string key, int value)
        {
            ISharedPreferencesEditor editor = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private).Edit();
            editor.PutString(key, EncryptionModel.Encrypt(value.ToString()));
            editor.Commit();
        }

        public bool GetBoolean(string key)
        {
            ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private);
            string valloc = sharedPreferences.GetString(key, "");
            string value = EncryptionModel.Decrypt(valloc);
            // Convert.ToBoolean accepts "True" and "False" in any letter case, which matches what
            // SetBoolean writes. Empty text gives false.
            return !string.IsNullOrEmpty(value) ? Convert.ToBoolean(value) : false;
        }

        public void SetBoolean(string key, bool value)
        {
            ISharedPreferencesEditor editor = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private).Edit();
            editor.PutString(key, EncryptionModel.Encrypt(value.ToString()));
            editor.Commit();
        }

        public void ClearAll()
        {
            ISharedPreferencesEditor editor = Android.App.Application.Context.GetSharedPreferences("MySharedPrefs", FileCreationMode.Private).Edit();
            // Clear removes every key in MySharedPrefs in one commit.
            editor.Clear();
            editor.Commit();
        }
    }
}
