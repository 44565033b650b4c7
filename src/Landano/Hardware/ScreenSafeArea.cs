/*
 * Reports Unity's Screen.safeArea in four forms: pixel insets and size, each of these as a
 * fraction of the screen, and symmetric versions. Every getter reads the safe area again, so
 * results follow rotation or resizing. Insets are the safe area's x and y offsets from the
 * screen's bottom-left corner. Symmetric insets take, for each axis, the larger of the near-side
 * margin and the far-side margin.
 */
using UnityEngine;

namespace Landano.Hardware
{
   public static class ScreenSafeArea
   {
      public static Vector2Int Insets
      {
         get
         {
            return GetInsets();
         }
      }

      public static Vector2Int Size
      {
         get
         {
            return GetSize();
         }
      }

      public static Vector2 NormalizedInsets
      {
         get
         {
            return GetNormalizedInsets();
         }
      }

      public static Vector2 NormalizedSize
      {
         get
         {
            return GetNormalizedSize();
         }
      }

      public static Vector2 NormalizedSymmetricInsets
      {
         get
         {
            return GetNormalizedSymmetricInsets();
         }
      }

      public static Vector2 NormalizedSymmetricSize
      {
         get
         {
            return GetNormalizedSymmetricSize();
         }
      }

      public static Vector2Int SymmetricInsets
      {
         get
         {
            return GetSymmetricInsets();
         }
      }

      /// <summary>
      /// Pixel values are truncated toward zero by the int casts.
      /// </summary>
      private static Vector2Int GetInsets()
      {
         Vector2Int retval = new Vector2Int();
         Rect rect = GetSafeArea();
         retval.x = (int)rect.x;
         retval.y = (int)rect.y;

         return retval;
      }

      private static Rect GetSafeArea()
      {
         Rect retVal = Screen.safeArea;


         return retVal;
      }

      private static Vector2Int GetSize()
      {
         Vector2Int retval = new Vector2Int();
         Rect rect = GetSafeArea();
         retval.x = (int)rect.width;
         retval.y = (int)rect.height;

         return retval;
      }

      private static Vector2 GetNormalizedInsets()
      {
         Vector2 retval = new Vector2();
         Vector2Int insets = GetInsets();
         // Divides in float, so a 102 px inset on a 2436 px tall screen gives about 0.042.
         retval.x = (float)insets.x / (float)Screen.width;
         retval.y = (float)insets.y / (float)Screen.height;

         return retval;
      }

      private static Vector2 GetNormalizedSize()
      {
         Vector2 retval = new Vector2();
         Rect rect = GetSafeArea();
         retval.x = rect.width / Screen.width;
         retval.y = rect.height / Screen.height;

         return retval;
      }

      private static Vector2 GetNormalizedSymmetricInsets()
      {
         Vector2 retval = new Vector2();
         Vector2Int insets = GetSymmetricInsets();
         retval.x = (float)insets.x / (float)Screen.width;
         retval.y = (float)insets.y / (float)Screen.height;

         return retval;
      }

      /// <summary>
      /// Applies the larger margin to both sides: a symmetric y fraction of 0.0542 leaves 1 -
      /// 0.1084 = 0.8916 of the height.
      /// </summary>
      private static Vector2 GetNormalizedSymmetricSize()
      {
         Vector2 retval = GetNormalizedSymmetricInsets();
         retval *= 2;
         return Vector2.one - retval;
      }

      /// <summary>
      /// The far-side margin is whatever is left after the near inset and the safe size. For
      /// example, with a 1125x2436 screen and a safe area at (0,102) of size 1125x2202, the top
      /// margin is 2436 - 2202 - 102 = 132. This gives a y of max(102, 132) = 132 and an x of 0.
      /// </summary>
      private static Vector2Int GetSymmetricInsets()
      {
         Vector2Int retval = new Vector2Int();
         Rect rect = GetSafeArea();
         Vector2Int insets = GetInsets();
         float widthDifference = Screen.width - rect.width - insets.x;
         float heightDifference = Screen.height - rect.height - insets.y;

         retval.x = (int)Mathf.Max(insets.x, widthDifference);
         retval.y = (int)Mathf.Max(insets.y, heightDifference);
         return retval;
      }
   }
}
