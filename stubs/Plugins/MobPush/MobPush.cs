// Stand-in for the MobPush plugin's com.mob.mobpush.MobPush component (push registration): a registration id kept in the data folder, answered next frame.
using System;
using System.IO;
using UnityEngine;

namespace com.mob.mobpush
{
    public delegate void GetRegistrationIdHandler(string regId);

    public class MobPush : MonoBehaviour
    {
        public GetRegistrationIdHandler onRegIdCallback;

        /// <summary>Answers through onRegIdCallback with the SDK's JSON form, {"regId":"…"}.</summary>
        public void getRegistrationId()
        {
            string regId = RegistrationId();
            StubMainThread.Post(() =>
            {
                if (this != null)
                {
                    onRegIdCallback?.Invoke("{\"regId\":\"" + regId + "\"}");
                }
            });
        }

        /// <summary>Made once per install (data folder) and kept there, as the device's push registration is.</summary>
        static string RegistrationId()
        {
            string path = Path.Combine(Application.persistentDataPath, "mobpush.regid");
            if (File.Exists(path))
            {
                string saved = File.ReadAllText(path).Trim();
                if (saved.Length > 0)
                {
                    return saved;
                }
            }
            string regId = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, regId);
            return regId;
        }
    }
}
