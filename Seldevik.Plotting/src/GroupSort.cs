/*
 * Declares GroupSort, with ascending and descending pairs for size, name and area.
 */
namespace Seldevik.Plotting
{
    public enum GroupSort
    {
        SizeASC = 0,
        SizeDESC = 1,
        NameASC = 2,
        NameDESC = 3,
        AreaASC = 4,
        AreaDESC = 5,
    }
}
