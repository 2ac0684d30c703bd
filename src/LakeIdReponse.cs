/*
 * Serializable holder for one lake id, used inside package response arrays.
 */
using System;

[Serializable]
public class LakeIdReponse
{
    public int id;
}
