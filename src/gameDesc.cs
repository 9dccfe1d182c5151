/// <summary>
/// Mission counts: row by kind (0 metres to shoot from, 1 unused, 2 soldiers to kill, 3 tankers to
/// destroy), column by level / 4.
/// </summary>
public class gameDesc
{
    public static int[,] gameFact = new int[,] {
        { 100, 150, 200, 250, 300, 350, 400, 450, 500, 550 },
        { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
        { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 },
        { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
    };
}
