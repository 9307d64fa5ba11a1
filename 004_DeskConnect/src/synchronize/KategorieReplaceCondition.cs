/*
 * Holds a category name/value pair, both starting as empty strings. Clone returns a new
 * independent copy, and Create overwrites this instance's two fields from another instance.
 */
namespace DeskConnect.synchronize {
    public class KategorieReplaceCondition
    {
        public string Name = "";
        public string Value = "";

        public KategorieReplaceCondition Clone()
        {
            KategorieReplaceCondition ret = new KategorieReplaceCondition();
            ret.Name = this.Name;
            ret.Value = this.Value;
            return ret;
        }

        public void Create(KategorieReplaceCondition kategorieReplaceCondition)
        {
            this.Name = kategorieReplaceCondition.Name;
            this.Value = kategorieReplaceCondition.Value;
        }
    }

}
