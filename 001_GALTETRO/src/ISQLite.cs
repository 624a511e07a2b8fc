/*
 * Supplies a SQLite connection through its single GetConnection member.
 */
using SQLite;

namespace GALTETRO
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
