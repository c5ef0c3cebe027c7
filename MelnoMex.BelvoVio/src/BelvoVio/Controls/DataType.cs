/*
 * Data type of a displayed value, numbered 0 to 7, with Default as 0.
 */
using System;

namespace BelvoVio.Controls
{
    public enum DataType
    {
        Default = 0,
        String = 1,
        Date = 2,
        Number = 3,
        Currency = 4,
        Boolean = 5,
        DateTime = 6,
        Image = 7

    }
}
