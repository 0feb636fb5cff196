/*
 * Formats integers with thousands separators, loads tab-separated table text into typed row
 * objects, and gives board game objects a MonoBehaviour base. The loader maps columns to public
 * fields by header name, so row classes must name their fields exactly as their headers. The base
 * class reaches scenes and windows through the FbRoot singleton and wraps transform values as
 * overridable properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamBoardGame
{
    public static class FbBase
    {
        /*돈 관련*/
        // 화폐 표시
        public static string ToKoreaMoney(this int num, bool front_sign = false)
        {
            var s = num.ToString();
            var ret = front_sign ? "\\ " : "";
            ret += s[0].ToString();
            for (int i = 1; i < s.Length; i++)
            {
                // A comma goes before each digit whose distance from the end is a multiple of
                // three, except right after a leading minus; e.g. 1234567 gives "1,234,567", while
                // -123 stays "-123" because the i == 1 guard skips the sign.
                if (s.Length > 3 && (s.Length - i) % 3 == 0 && !(i == 1 && s[0] == '-'))
                {
                    ret += ",";
                }
                ret += s[i].ToString();
            }
            return ret;
        }
        
        public static T[] ConvertFromTextAsset<T>(TextAsset asset) where T : class, new()
        {
            // title과 contents로 나눔
            var contents = asset.text.Replace("\r", "").Split('\n');
            // With fewer than two lines there is no data row after the header, so null is returned
            // rather than an empty array.
            if (contents.Length < 2) return null;

            // The header line: column j of each later row is written to the public field whose
            // name equals titles[j].
            var titles = contents[0].Split('\t');
            var ret = new List<T>();
            for (int i = 1; i < contents.Length; i++)
            {
                if (contents[i].IsEmpty()) continue;

                var new_info = new T();
                var token = contents[i].Split('\t');
                for (int j = 0; j < token.Length; j++)
                {
                    var title = titles[j];
                    var field = new_info.GetType().GetFields().Where(w => w.Name.Equals(title)).FirstOrDefault();
                    // Enum fields are parsed by member name, int fields with Int32.Parse, and all
                    // others get the raw text; e.g. headers Idx and Name with row values 3 and
                    // Seoul set Idx to 3 and Name to "Seoul".
                    if (field.FieldType.IsEnum)
                    {
                        field.SetValue(new_info, Enum.Parse(field.FieldType, token[j]));
                    }
                    else if(field.FieldType == typeof(Int32))
                    {
                        field.SetValue(new_info, Int32.Parse(token[j]));
                    }
                    else
                    {
                        field.SetValue(new_info, token[j]);
                    }
                }
                ret.Add(new_info);
            }

            return ret.ToArray();
        }
    }

    // Root of all Dreamgame object
    public class FbBaseObject : MonoBehaviour
    {
        /// <summary>
        /// Each accessor re-reads the chain from FbRoot.Instance on every get, so it follows scene
        /// changes and needs every link in the chain to be set.
        /// </summary>
        public FbRoot Root => FbRoot.Instance;
        public FbScene_Lobby Scene_Lobby => Root.Scene_Lobby;
        public FbScene_BoardGame Scene_BoardGame => Root.Scene_BoardGame;
        public FbBoardGame CurrentBoardGame => Scene_BoardGame.CurrentBoardGame;
        public FbWindow_BoardGame Window_BoardGame => Scene_BoardGame.Window_BoardGame;
        public FbWindow_RealEstate Window_RealEstate => Scene_BoardGame.Window_RealEstate;
        public FbWindow_Quiz Window_Quiz => Scene_BoardGame.Window_Quiz;
        public FbWindow_Vacation Window_Vacation => Scene_BoardGame.Window_Vacation;
        public FbWindow_Event Window_Event => Scene_BoardGame.Window_Event;
        public FbWindow_Chance Window_Chance => Scene_BoardGame.Window_Chance;

        public virtual Vector3 LocalPosition
        {
            get => transform.localPosition;
            set => transform.localPosition = value;
        }

        public virtual Vector3 Position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public virtual Vector3 CenterPosition
        {
            get => Position;
            set => Position = value;
        }

        public virtual float LocalRotationY
        {
            get => LocalRotation.eulerAngles.y;
            // Builds the rotation from yaw alone, so any X or Z tilt is dropped; e.g. setting 90
            // gives Euler (0, 90, 0).
            set => LocalRotation = Quaternion.Euler(0, value, 0);
        }

        public virtual Quaternion LocalRotation
        {
            get => transform.localRotation;
            set => transform.localRotation = value;
        }

        public virtual float RotationY
        {
            get => Rotation.eulerAngles.y;
            set => Rotation = Quaternion.Euler(0, value, 0);
        }

        public virtual Quaternion Rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public virtual Vector3 ForwardDirection
        {
            get => transform.forward;
            set => transform.rotation = Quaternion.LookRotation(value);
        }

        public virtual Vector3 LocalForwardDirection
        {
            // Forward in the parent's space, the same space the setter writes.
            get => transform.localRotation * Vector3.forward;
            set => transform.localRotation = Quaternion.LookRotation(value);
        }

        public virtual Vector3 RightDirection => transform.right;

        public virtual Vector3 UpDirection => transform.up;
    }
}
