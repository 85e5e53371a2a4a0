/*
 * Plain data record for one specimen; the constructor starts labSorted at 0, and the other
 * properties keep their defaults until set.
 */
using UnityEngine;

public class SpecimenObject
{
    public SpecimenObject()
    {
        labSorted = 0;
    }

    public int objectID { get; set; }
    public int realClass { get; set; }
    public int predictedClass { get; set; }
    public string imageName { get; set; }
    public float startPosition_x { get; set; }
    public float startPosition_y { get; set; }
    public int labSorted { get; set; }


}
