/*
 * Stores and reads values by string key. It has one setter and one getter each for string, float,
 * int and bool values, plus a ClearAll member.
 */
namespace GALTETRO
{
    public interface IUserPreferences
    {
        void SetString(string key, string value);
        string GetString(string key);
        void SetFloat(string key, float value);
        float GetFloat(string key);
        void SetInt(string key, int value);
        int GetInt(string key);
        void SetBoolean(string key, bool value);
        bool GetBoolean(string key);
        void ClearAll();
    }
}
