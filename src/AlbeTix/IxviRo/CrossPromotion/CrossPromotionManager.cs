/*
 * Parses a '#'-separated list of promoted apps, downloads their images one at a time, and hands
 * available ads to callers in turn. The first public GetNextAd starts a serial chain:
 * DownloadNextAdImage runs a coroutine for the ad at _downloadIndex, and its callback either drops
 * an unavailable ad or advances the index, retries any waiting request, and then starts the next
 * download. A request waits in _getNextAdCallback until the ad at _currentIndex is available, and
 * then fires once. SetAds should run before the first request, because the chain stops once it
 * passes the end of the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AlbeTix.IxviRo.CrossPromotion
{
	public class CrossPromotionManager : MonoBehaviour 
	{
		/// <summary>
		/// Set by the first Awake; any later instance destroys its own GameObject.
		/// </summary>
		private static CrossPromotionManager s_instance;

		public bool IsInitialized {
			get {
				return isInitialized;
			}
			set {
				isInitialized = value;
			}
		}

		private bool isInitialized;
		private List<CrossPromotionAd> _adsList;
		private int _downloadIndex;
		private bool _imagesDownloadStarted;
		private int _currentIndex;

		public bool isInBubbleMode;

		public int AdsDownloaded {
			get {
				// _downloadIndex advances once per ad kept; removed ads lower the list size instead.
				return _downloadIndex;
			}
		}

		public static CrossPromotionManager GetInstance()
		{
			return s_instance;
		}

		void Awake()
		{
			if (s_instance == null) {
				s_instance = this;
				Initialize();
			}
			else {
				Destroy (gameObject);
			}
		}

		void Initialize()
		{
			isInitialized = false;
			_adsList = new List<CrossPromotionAd> ();
			isInBubbleMode = false;
		}





		/// <summary>
		/// Format: a count followed by that many url#imageUrl pairs, all separated by '#'. On a parse
		/// error the ads added before the failure stay in the list and IsInitialized stays false.
		/// </summary>
		public void SetAds (string crossPromotionString)
		{
			// Parseamos los parámetros

			try
			{
				// Example: "2#a#x#b#y" yields a count of 2 and the ads (a, x) and (b, y); too few
				// fields throw an out-of-range exception, which is caught below.
				string[] vals = crossPromotionString.Split('#');
				int index = 0;
				int numberOfAds = int.Parse(vals[index++]);

				// add app ads
				for (int i = 0; i < numberOfAds; ++i)
				{
					string url = vals[index];
					index++;
					string imageUrl = vals[index];
					index++;
					CrossPromotionAd crossPromotionAd = new CrossPromotionAd(url, imageUrl);
					_adsList.Add (crossPromotionAd);
				}
				isInitialized = true;
			}
			catch (Exception e)
			{
				Debug.Log("IxviRo - Error parsing cross promotion ads: " + e.ToString());
			}

		}

		private void DownloadNextAdImage()
		{
			if (_downloadIndex < _adsList.Count) {
				StartCoroutine (_adsList[_downloadIndex].DownloadImage (ImageDownloadedCallback));
			}
		}

		public void ImageDownloadedCallback()
		{
			// Removing without advancing leaves _downloadIndex on the ad that shifted into this
			// slot, so that ad downloads next.
			if (!_adsList[_downloadIndex].IsAvailable()) {
				_adsList.RemoveAt(_downloadIndex);
			}
			else {
				_downloadIndex++;
			}

			// A pending request may have been waiting for this ad, so it is retried before the
			// next download starts.
			GetNextAd ();
			DownloadNextAdImage ();
		}





		////// AD SEQUENCE

		public delegate void GetNextAdDelegate(CrossPromotionAd crossPromotionAd);		
		private GetNextAdDelegate _getNextAdCallback;



		public void GetNextAd(GetNextAdDelegate callback)
		{
			// if this is the first time, start downloading the images
			if (!_imagesDownloadStarted) {
				_imagesDownloadStarted = true;
				DownloadNextAdImage();
			}

			_getNextAdCallback = callback;
			GetNextAd ();
		}

		private void GetNextAd()
		{
			if (_getNextAdCallback != null && _adsList.Count > 0) {
				// Wraps after the last ad, and also when removals have shrunk the list below the
				// saved position.
				if (_currentIndex >= _adsList.Count){
					_currentIndex = 0;
				}
				// An unavailable ad is not skipped: the request waits until a download callback
				// calls GetNextAd again.
				if (_adsList [_currentIndex].IsAvailable ()) {
					int savedIndex = _currentIndex;
					_currentIndex ++;
					_getNextAdCallback.Invoke(_adsList [savedIndex]);
					_getNextAdCallback = null;
				}
			}
		}



		public void RestartAdSequence()
		{
			_currentIndex = 0;
		}

		public void ExitBubbleMode()
		{
			CrossPromotionController[] controllers = GameObject.FindObjectsOfType<CrossPromotionController>();

			foreach (CrossPromotionController controller in controllers) {
				controller.OnBackgroundTouch();
				controller.OnBackgroundRelease();
			}
		}


	}
}
