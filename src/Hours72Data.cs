/*
 * Holds one row of a 72-hour config table: an id, a name, a demand threshold and two reward
 * values.
 */
using UnityEngine;

public class Hours72Data
{
    public int id;
    public string name;
    public float demand;
    public int reward1;
    public int reward2;
}
