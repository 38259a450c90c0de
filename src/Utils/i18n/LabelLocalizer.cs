/*
 * On Awake, replaces the text of the dfLabel on the same object with ruText when the system
 * language name begins with "ru", and otherwise leaves the label unchanged.
 */
using UnityEngine;

namespace BelreZa.Utils.i18n
{
    public class LabelLocalizer :MonoBehaviour
    {

        public string ruText;

        void Awake()
        {
            if (!Application.systemLanguage.ToString().ToLower().StartsWith("ru"))
            {
                return;
            }
            
            dfLabel label= GetComponent<dfLabel>();
            label.Text = this.ruText;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }

}
