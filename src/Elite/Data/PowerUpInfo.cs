/*
 * Plain data record for a power-up: name, description, remainNumber, starToBuy and an isChoosing
 * flag. It can be filled field by field through the empty constructor, or all at once through the
 * five-argument one.
 */
using UnityEngine;
namespace Elite.Data
{
    public class PowerUpInfo
    {

        public string name;

        public string description;
        public int remainNumber;

        public int starToBuy;

        public bool isChoosing;

        public PowerUpInfo() { }

        public PowerUpInfo(string name, string description, int remainnumber, int startobuy, bool ischoosing)
        {
            this.name = name;
            this.description = description;
            this.remainNumber = remainnumber;
            this.starToBuy = startobuy;
            this.isChoosing = ischoosing;
        }
    }
}
