/*
 * Holds one shared instance whose RunWithDelay coroutine waits the given number of seconds and
 * then calls the delegate; it must be started, for example with a MonoBehaviour's StartCoroutine,
 * for anything to happen.
 */
using System.Collections;
using UnityEngine;

namespace BelreZa.Utils
{
    public class Utils
    {


        private Utils()
        {

        }

        private static readonly Utils instance = new Utils();
        public static Utils Instance { get { return instance; } }



        /**
    * Запустить заданное действие через опреленное время. Функция представлена
    * в виде корутины.
    */
        public IEnumerator RunWithDelay(float delay, RunDelegate run)
        {
            yield return new WaitForSeconds(delay);
            run();
        }

        public delegate void RunDelegate();

    }
}
