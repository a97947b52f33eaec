/*
 * Turns three membership values into one decision: 0, 1 or 2. GetCOG computes a weighted centre of
 * gravity of x positions read off straight lines between fixed corner points, with the outer
 * weights placed at -1 and 1. Defuzz then splits that result at -0.25 and 0.25.
 */
using UnityEngine;

//FUZZY MATH CLASS, MORE OF AN INDEPENDENT SCRIPT
public static class FuzzyMath
{

    //THE FALSE VALUE IS THE BOOLEAN WHICH OPERATION IS BASED FROM
    static public int Defuzz(float valONE, float valTWO, float valTHREE)
    {
        float COG = GetCOG(valONE, valTWO, valTHREE);

        // Boundary values fall to 1: a COG of -0.25 returns 1, -0.3 returns 0 and 0.3 returns 2.
        if (COG < -0.25f)
        {
            return 0;
            
        }
        else if (COG > 0.25f)
        {
            return 2;
        }

        return 1;
    }

    static public float GetCOG(float valONE, float valTWO, float valTHREE)
    {
        //ALL WHERE MEMBERSHIP VALUE IS 1
        Vector2 N = new Vector2(-0.5f, 1f);
        Vector2 L = new Vector2(-0.25f, 0.5f);
        Vector2 A = new Vector2(0, 1f);
        Vector2 R = new Vector2(0.25f, 0.5f);
        Vector2 P = new Vector2(0.5f, 1f);

        float xTwoLeft, xTwoRight, xThree;
        float xOne;
        bool oneOverTwo = false;
        bool twoOverOne = false, twoOverThree = false;
        bool threeOverTwo = false;
        float mid, mid2;

        //sorting out falseLogicOR membership calcs
        if (valONE > valTWO)
        { oneOverTwo = true; }

        if (valTWO > valONE)
        { twoOverOne = true; }

        if (valTWO > valTHREE)
        { twoOverThree = true; }

        if (valTHREE > valTWO)
        { threeOverTwo = true; }


        //ONE SET OF x INTERSECTION VALUES
        if (oneOverTwo)
        {
            xOne = GetX(N, L, valONE);
        }
        else
        {
            xOne = GetX(A, L, valONE);
        }

        if (twoOverOne && twoOverThree)
        {
            xTwoLeft = GetX(A, L, valTWO);
            xTwoRight = -xTwoLeft;
        }
        else if (twoOverOne && !twoOverThree)
        {
            xTwoLeft = GetX(A, L, valTWO);
            xTwoRight = GetX(P, L, valTWO);
        }
        else if (!twoOverOne && twoOverThree)
        {
            xTwoLeft = GetX(N, L, valTWO);
            xTwoRight = GetX(A, L, valTWO);
        }
        else
        {
            xTwoLeft = GetX(N, L, valTWO);
            xTwoRight = GetX(P, L, valTWO);
        }

        if (threeOverTwo)
        {
            xThree = GetX(P, R, valTHREE);
        }
        else
        {
            xThree = GetX(A, L, valTHREE);
        }

        //READJUSTING TALLEST POINT OF MID TO SORT THE SCALE ULTIMATELY
        mid = 0; mid2 = 0;
        if (valONE > 0.5f || valTWO > 0.5f)
        {
            mid = -0.125f;
        }

        if (valTHREE > 0.5f || valTWO > 0.5f)
        {
            mid2 = 0.125f;
        }

        // Worked case: inputs 1, 0, 0 give xOne -0.5, mid -0.125 and mid2 0, so COG = (-1 - 0.5 -
        // 0.125) / (1 + 1 + 0.5) = -0.65 and Defuzz returns 0. With all three inputs 0 the
        // quotient is 0/0, or NaN; both Defuzz comparisons then fail, so it returns 1.
        float COG = (
            (valONE * -1) + (valONE * xOne) + mid + (valTWO * xTwoLeft) + (valTWO * xTwoRight) + mid2 + (valTHREE * xThree) + (valTHREE * 1)
            ) /
            (valONE + valONE + checkMid(mid) + valTWO + valTWO + checkMid(mid2) + valTHREE + valTHREE
            );
        return COG;
    }

    /// <summary>
    /// Solves the line y = mx + c through two corner points for x. With A and L, m = 2 and c = 1,
    /// so y 0.75 returns -0.125.
    /// </summary>
    static public float GetX(Vector2 p1, Vector2 p2, float y)
    {
        float m = (p2.y - p1.y) / (p2.x - p1.x);
        float c = p1.y - (m * p1.x);

        return (y - c) / m;
    }

    static public float checkMid(float midP)
    {
        // An active mid term adds a weight of 0.5 to the denominator to match the ±0.125 it adds
        // to the numerator.
        if (midP != 0)
        {
            return 0.5f;
        }
        else
        {
            return 0;
        }
    }
}
