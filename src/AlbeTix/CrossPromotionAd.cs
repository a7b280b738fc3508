/*
 * Holds one cross-promotion ad's target URL and image URL, and loads the image into a Sprite
 * through the DownloadImage coroutine. The ad counts as available only after a download has
 * produced a sprite. Until then OnTouched returns an empty string instead of the URL.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AlbeTix
{
	namespace IxviRo
	{
		namespace CrossPromotion
		{
			public class CrossPromotionAd
			{
				public CrossPromotionAd(string url, string imageUrl)
				{
					_image = null;
					_url = url;
					_imageUrl = imageUrl;
					_available = false;
				}

				public Sprite sprite
				{
					get { return _image; }
					set { _image = value; }
				}

				public string url
				{
					get { return _url; }
					set { _url = value;}
				}

				public delegate void ImageDownloadDelegate();

				public IEnumerator DownloadImage(ImageDownloadDelegate callback)
				{
					if (_debug && _debug)
						Debug.Log("IxviRo image download starting from " + _imageUrl + " ...");
					
					WWW www = new WWW(_imageUrl);
					yield return www;
					if (www.error == null)
					{
						if (_debug)
							Debug.Log("IxviRo image download finished");

						try
						{
							// Pivot at the centre and 56 pixels per unit: a 112x112 texture
							// becomes a 2x2-unit sprite. An exception here is caught and leaves
							// _available as it was.
							_image = Sprite.Create(www.texture, new Rect(0,0,www.texture.width, www.texture.height), Vector2.one * 0.5f, 56);
							if (_debug) 
								Debug.Log("IxviRo image creation");

							if (_image != null)
							{
								_available = true;	
							}
						}
						catch (Exception e)
						{
							if (_debug)
								Debug.Log("IxviRo image download error: " + e);
						}
						if (_available && _debug)
							Debug.Log("IxviRo image download correctly done");
					}
					else {
						if (_debug) 
							Debug.Log("IxviRo image download error");
					}
					www.Dispose();

					// The callback runs after Dispose whether the download succeeded or failed, so
					// callers have to check IsAvailable themselves.
					if (callback != null) {
						callback();
					}
				}
				public string OnTouched()
				{
					if (IsAvailable())
					{
						return _url;
					}
					return string.Empty;
				}

				public bool IsAvailable()
				{
					return _available;
				}

		       	[SerializeField]
		        bool _debug = false;

				Sprite _image;

				string _url;	// URL of the ad
				string _imageUrl;	// Image URL

				bool _available;
			}
		}
	}
}
