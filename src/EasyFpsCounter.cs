/*
 * Static holder exposing a shared Unity object reference and EasyFps instance.
 */
using UnityEngine;

    public static class EasyFpsCounter
    {
        public static UnityEngine.Object cusPref;

        public static EasyFps EasyFps;
    }
