/*
 * Serializable package record with its id, name, string prices and member lake ids.
 */
using System;

[Serializable]
public class LakePackageResponse
{
    public LakeIdReponse[] lakes;
    public int id;
    public string price_eur;
    public string price_dkk;
    public string name;
}
