/*
 * Nothing here reads or writes storage, and deleteKey does nothing.
 */
using UnityEngine;

public class PetData : BaseData {

    private int nPetID;
    private int nPetLevel;

	public PetData(string str) : base(str) {}

    public override void deleteKey() {

    }

}
