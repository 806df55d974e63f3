/*
 * Holds one aircraft's saved data: display name, description, unlock flag, star and gem prices,
 * purchase package name, skill countdown time, and extra damage and fuel ratios. The nine-argument
 * constructor fills these fields by position, and AirCraftHandler saves and loads the object.
 */
using UnityEngine;

namespace Elite.Data
{
    public class AirCraftInfo
    {
        public string name;
        public string description;
        public bool isUnlocked;
        public int starToBuy;
        public int gemToBuy;
        public string packageNameToBuy;
        public float timeCountSkill;
        public float ratioExtraDamage;
        public float ratioExtraFuel;
        public AirCraftInfo(string name, string desc, bool isunlock, int star, int gem, string iapName, float timeCountDown, float ratioextradamage,float ratioextrafuel)
        {
            this.name = name;
            description = desc;
            isUnlocked = isunlock;
            starToBuy = star;
            gemToBuy = gem;
            packageNameToBuy = iapName;
            timeCountSkill = timeCountDown;
            ratioExtraDamage = ratioextradamage;
            this.ratioExtraFuel = ratioextrafuel;
        }
        /// <summary>
        /// AirCraftHandler creates an empty instance as a placeholder until a loaded record
        /// replaces it.
        /// </summary>
        public AirCraftInfo()
        {

        }
    }
}
