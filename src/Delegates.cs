using UnityEngine;

public delegate void ED_Void();
public delegate void ED_Void_I(int value);
public delegate void ED_1Param<T>(T p1);
public delegate void ED_2Param<T1, T2>(T1 p1, T2 p2);
public delegate void ED_3Param<T1, T2, T3>(T1 p1, T2 p2, T3 p3);
/// <summary>Makes the list item for a model index, first showing the given data index.</summary>
public delegate Transform ED_ItemCreate(int modelIndex, int dataIndex);
/// <summary>Makes the title of a group of list items.</summary>
public delegate Transform ED_GroupCreate(int groupIndex);
