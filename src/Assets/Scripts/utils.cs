/*
 * Static helpers for the rest of the game: screen-to-world conversion, number formatting for the
 * HUD, shop prices by tier, resolving grid offsets against the friendly grid, copying assets, and
 * reading xlsx sheets and StreamingAssets text. No helper keeps state between calls.
 * calculateEffectGrid looks up the object named gameManager on every call, so it only works once
 * that object exists in the scene.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Excel;
using UnityEngine;

public static class utils
{
    public static float distanceFrom(Vector3 a, Vector3 b)
    {
        return (a - b).magnitude;
    }

    //shorten: 1234 -> 1.23K; round: whole numbers below 1000; precise: two decimals instead of one
    public static string floatToStr(float value, bool shorten = true, bool round = false, bool precise = true)
    {
        string suffix = "";
        if (shorten)
        {
            string[] suffixes = new string[] { "K", "M", "B", "T" };
            // At most four divisions, and Abs lets negatives shorten too: 1234567 becomes
            // 1234.567, then 1.234567 with suffix M, and prints as "1.23M"; -1500 prints as
            // "-1.5K".
            for (int i = 0; i < suffixes.Length && Mathf.Abs(value) >= 1000; i++)
            {
                value /= 1000;
                suffix = suffixes[i];
            }
        }
        string format = precise ? "0.##" : "0.#";
        // Rounding applies only to unshortened values, so 999.6 prints "1000" while 1500 stays
        // "1.5K".
        if (round && suffix == "")
        {
            format = "0";
        }
        // InvariantCulture keeps "." as the decimal point on every system locale; the tests
        // compare HUD text against this string.
        return value.ToString(format, CultureInfo.InvariantCulture) + suffix;
    }

    //the point under screenPos on the z = 0 play plane
    public static Vector3 mouse2World(Camera cam, Vector3 screenPos)
    {
        // The z handed in is the camera's distance to z = 0; for example, a camera at z = -10
        // passes 10.
        return cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, -cam.transform.position.z));
    }

    public static int calculatePrice(int tier)
    {
        // The price is (tier + 1) squared: tier 1 costs 4, tier 2 costs 9 and tier 5 costs 36.
        return (int)Mathf.Pow(tier + 1, 2);
    }

    //basePos + offset on the friendly grid, or {-1, -1} when that falls outside it
    public static int[] calculateEffectGrid(int[] offset, int[] basePos)
    {
        baseGrid[,] grids = GameObject.Find("gameManager").GetComponent<gameManager>().friendlyGrids;
        int x = basePos[0] + offset[0];
        int y = basePos[1] + offset[1];
        // For example, basePos {3,1} with offset {-4,0} gives x = -1, so the result is {-1,-1};
        // callers must check for it.
        if (x < 0 || y < 0 || x >= grids.GetLength(0) || y >= grids.GetLength(1))
        {
            return new int[] { -1, -1 };
        }
        return new int[] { x, y };
    }

    //a copy of a ScriptableObject that keeps its references to scene objects
    public static T DeepCopy<T>(T obj) where T : Object
    {
        return Object.Instantiate(obj);
    }

    //the first sheet of Assets/Datas/<fileName>, header row skipped, blank cells left out
    public static List<List<string>> loadData(string fileName)
    {
        using FileStream excelStream = File.Open("Assets/Datas/" + fileName, FileMode.Open, FileAccess.Read);
        using IExcelDataReader excelReader = ExcelReaderFactory.CreateOpenXmlReader(excelStream);
        DataSet ds = excelReader.AsDataSet();
        List<List<string>> allData = new List<List<string>>();

        int columns = ds.Tables[0].Columns.Count;
        int end = ds.Tables[0].Rows.Count;
        // Row 0 is the header. Each later row adds exactly one list, so allData[row - 1] is always
        // the list just added.
        for (int row = 1; row < end; row++)
        {
            string sv = null;
            allData.Add(new List<string>());
            for (int i = 0; i < columns; i++)
            {
                // A blank cell comes out as DBNull, whose ToString is "".
                sv = ds.Tables[0].Rows[row][i].ToString();
                // Skipping blanks shifts later cells left within the row's list, so list positions
                // match columns only when no earlier cell is blank. A fully blank row still yields
                // an empty list.
                if (sv == "") continue;
                allData[row - 1].Add(sv);
            }
        }
        excelStream.Close();
        return allData;
    }

    public static string ReadJsonData(string fileName)
    {
        // File.ReadAllText throws if the file is missing from StreamingAssets.
        return File.ReadAllText(Path.Combine(Application.streamingAssetsPath, fileName));
    }
}
