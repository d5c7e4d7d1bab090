// Stand-in for DigitalRuby's LightningBoltScript (the asset is not available here): it keeps the two
// end objects the effect moves and draws nothing.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public GameObject StartObject;
        public GameObject EndObject;
    }
}
