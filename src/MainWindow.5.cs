/*
 * Handles messages posted from two embedded WebView2 map pages and answers by running JavaScript
 * calls back in them. Each message is split by GetActionValues into a type, an action and a value.
 * Only "sendWebMessage" messages are acted on. A switch on the action then calls existing form
 * handlers, reads or writes rows through CalbemexMapViewDataSet, or builds script text. Page
 * values arrive as '&'-joined name=value pairs read by getQueryValueFromString, lists sent back
 * are '~'-joined strings, and location, marker and drawing text placed in quoted script arguments
 * goes through EncodeJsString. The main map replies with ExecuteScript and the second view with
 * ExecuteBuckPatternScript; both use form fields such as currentSiteId and the UserPrefs
 * singleton.
 */
using Microsoft.Web.WebView2.WinForms;
using CalbemexData;
using SilentImageDialogs;
using SilentImageUtilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;

namespace SilentImage
{
	public partial class MainWindow : Form
	{
		private async void webView21_WebMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs eventArgs)
		{
			CalbemexMapViewDataSet calbemexMapViewDataSet = new CalbemexMapViewDataSet();
			// The local strings start empty so the list-building cases can test Length to learn
			// whether anything was appended.
			string script = string.Empty;
			string locationNames = string.Empty;
			string unmappedLocationNames = string.Empty;
			string message = eventArgs.TryGetWebMessageAsString();
			// An empty or missing message ends the handler with no reply to the page.
			if (string.IsNullOrEmpty(message))
			{
				return;
			}
			// Item1 is the message type, Item2 selects the switch case and Item3 carries its
			// payload, which for several cases is itself an '&'-joined query string.
			Tuple<string, string, string> actionValues = GetActionValues(message);
			string messageType = actionValues.Item1;
			string action = actionValues.Item2;
			string actionValue = actionValues.Item3;
			if (messageType.Equals("sendWebMessage"))
			{
				switch (action)
				{
				case "alert":
					MessageBox.Show(actionValue);
					break;
				// Binds a map marker to an existing location of the current site whose name
				// matches, ignoring case, stores its position, marker type, size and lock flag,
				// then tells the page the stored id.
				case "associateWithUnmappedLocation":
				{
					getQueryValueFromString(actionValue, "name");
					// Marker type 1 is kept when no Marker_Type row matches the name taken from
					// the payload.
					int markerTypeId = 1;
					string markerType = getQueryValueFromString(actionValue, "markerType");
					// Keeps the text after the first '/': "img/doe.png" gives "doe.png"; with no
					// '/', IndexOf gives -1, the start becomes 0 and the whole string is kept.
					markerType = markerType.Substring(markerType.IndexOf("/", StringComparison.InvariantCultureIgnoreCase) + 1, markerType.Length - markerType.IndexOf("/", StringComparison.InvariantCultureIgnoreCase) - 1);
					calbemexMapViewDataSet.loadMarkerTypeByMarkerName(markerType);
					if (calbemexMapViewDataSet.Marker_Type.Rows.Count > 0)
					{
						markerTypeId = calbemexMapViewDataSet.Marker_Type[0].marker_type_id;
					}
					calbemexMapViewDataSet.LoadLocationBySiteId(currentSiteId);
					// Every location row whose name matches is updated, so with duplicate names
					// each is written and m_locationId ends as the last match.
					foreach (CalbemexMapViewDataSet.LocationRow locationRow in calbemexMapViewDataSet.Location.Rows)
					{
						if (string.Compare(locationRow.location_name, getQueryValueFromString(actionValue, "name"), ignoreCase: true, CultureInfo.InvariantCulture) == 0)
						{
							m_locationId = locationRow.location_id;
							string markerSize = UserPrefs.GetInstance().Get("MarkerSize", "32");
							markerSize = getQueryValueFromString(actionValue, "markerSize");
							// Takes the text between the first '(' and the first ',': a value such
							// as "Size(48, 48)" gives "48", which must then parse as an Int16.
							markerSize = markerSize.Substring(markerSize.IndexOf("(", StringComparison.InvariantCultureIgnoreCase) + 1, markerSize.IndexOf(",", StringComparison.InvariantCultureIgnoreCase) - markerSize.IndexOf("(", StringComparison.InvariantCultureIgnoreCase) - 1);
							// lockInd must read "true" or "false" in any case; it becomes byte 1
							// or 0, and other text makes Convert.ToBoolean throw.
							byte lock_ind = Convert.ToByte(Convert.ToBoolean(getQueryValueFromString(actionValue, "lockInd")));
							// Coordinates are parsed with the invariant culture, so the page must
							// send '.' as the decimal separator.
							calbemexMapViewDataSet.UpdateLocationOnlineDetails(locationRow.location_id, locationRow.location_name, Convert.ToDouble(getQueryValueFromString(actionValue, "latitude"), CultureInfo.InvariantCulture), Convert.ToDouble(getQueryValueFromString(actionValue, "longitude"), CultureInfo.InvariantCulture), markerTypeId, Convert.ToInt16(markerSize, CultureInfo.InvariantCulture), lock_ind);
							// changeId gets the page's own marker id and the stored location id,
							// both escaped for the quoted arguments.
							script = "changeId(\"" + EncodeJsString(getQueryValueFromString(actionValue, "id")) + "\", \"" + EncodeJsString(m_locationId) + "\");";
							await ExecuteScript(script);
						}
					}
					// The list is refreshed once after the loop, whether or not any row matched.
					RefreshLocations();
					break;
				}
				case "confirmDelete":
					// Delegates to the delete button handler with null sender and arguments, so
					// the delete follows the same path as the button.
					deleteLocationButton_Click(null, null);
					break;
				case "highlightMarker":
					// The selection is cleared first so only items whose text equals the payload,
					// ignoring case, end up selected; no match leaves nothing selected.
					cameraLocationList.SelectedItems.Clear();
					{
						foreach (ListViewItem listItem in cameraLocationList.Items)
						{
							if (string.Compare(listItem.Text, actionValue, ignoreCase: true, CultureInfo.InvariantCulture) == 0)
							{
								listItem.Selected = true;
							}
						}
						break;
					}
				case "getLocations":
					// Each name is added with a leading '~' and the first character is cut
					// afterwards: items A and B give "~A~B", then "A~B"; an empty list sends an
					// empty string.
					foreach (ListViewItem listItem in cameraLocationList.Items)
					{
						locationNames += "~";
						locationNames += listItem.Text;
					}
					if (locationNames.Length > 0)
					{
						locationNames = locationNames.Substring(1, locationNames.Length - 1);
					}
					runMapAction("setLocations", locationNames);
					break;
				case "getUnmappedLocations":
					foreach (ListViewItem listItem in cameraLocationList.Items)
					{
						// An ImageIndex of 0 or -1 counts as unmapped; only those names are
						// offered to the page's chooseMarker action.
						if (listItem.ImageIndex <= 0)
						{
							unmappedLocationNames += "~";
							unmappedLocationNames += listItem.Text;
						}
					}
					if (unmappedLocationNames.Length > 0)
					{
						unmappedLocationNames = unmappedLocationNames.Substring(1, unmappedLocationNames.Length - 1);
					}
					runMapAction("chooseMarker", unmappedLocationNames);
					break;
				case "openViewer":
					locationViewImagesMenu_Click(null, null);
					break;
				case "renameLocation":
					renameLocation(actionValue);
					break;
				case "setUpNewLocation":
					// webNewLocationName holds the validated name only while
					// addLocationButton_Click runs and is cleared right after it returns.
					webNewLocationName = getValidNewLocationName(getQueryValueFromString(actionValue, "name"));
					addLocationButton_Click(null, null);
					webNewLocationName = string.Empty;
					// The script is built after the click handler, so it carries whatever
					// m_locationId that handler leaves; insertMarker gets the same id before the
					// script runs.
					script = "changeId(\"" + EncodeJsString(getQueryValueFromString(actionValue, "id")) + "\", \"" + EncodeJsString(m_locationId) + "\");";
					insertMarker(actionValue, m_locationId);
					await ExecuteScript(script);
					break;
				case "getAllMarkers":
				case "getMinimalMarkers":
				case "getMarkers":
				{
					// getAllMarkers and getMinimalMarkers first store the ShowAllMarkers
					// preference; getMarkers uses the stored value, which is false when unset.
					if (action == "getAllMarkers")
					{
						UserPrefs.GetInstance().Set("ShowAllMarkers", true.ToString());
					}
					else if (action == "getMinimalMarkers")
					{
						UserPrefs.GetInstance().Set("ShowAllMarkers", false.ToString());
					}
					calbemexMapViewDataSet.LoadMarkers();
					StringBuilder markerDefinitions = new StringBuilder();
					DataRow[] markerRows = null;
					string filterExpression = string.Empty;
					bool showAllMarkers = Convert.ToBoolean(UserPrefs.GetInstance().Get("ShowAllMarkers", false.ToString()), CultureInfo.InvariantCulture);
					if (!showAllMarkers)
					{
						// With the preference off only types with research = 1 are listed; the
						// empty filter selects every row. Rows are ordered by group, then
						// sort_order.
						filterExpression = "research = 1";
					}
					markerRows = calbemexMapViewDataSet.Marker_Type.Select(filterExpression, "group, sort_order", DataViewRowState.CurrentRows);
					if (markerRows != null)
					{
						foreach (DataRow dataRow in markerRows)
						{
							// Each marker type becomes "id,name,image,group,sort_order", and
							// records are separated by '~' with no separator before the first.
							if (markerDefinitions.Length > 0)
							{
								markerDefinitions.Append("~");
							}
							markerDefinitions.Append(dataRow["marker_type_id"].ToString());
							markerDefinitions.Append(",");
							markerDefinitions.Append(dataRow["marker_name"].ToString());
							markerDefinitions.Append(",");
							markerDefinitions.Append(dataRow["marker_image"].ToString());
							markerDefinitions.Append(",");
							markerDefinitions.Append(dataRow["group"].ToString());
							markerDefinitions.Append(",");
							markerDefinitions.Append(dataRow["sort_order"].ToString());
						}
					}
					await ExecuteScript("defineMarkers(\"" + EncodeJsString(markerDefinitions.ToString()) + "\");");
					// The page is told which marker set to show, matching the filter used to build
					// the list above.
					if (showAllMarkers)
					{
						await webView21.ExecuteScriptAsync("showHideExtraMarkers(\"all\");");
					}
					else
					{
						await webView21.ExecuteScriptAsync("showHideExtraMarkers(\"standard\");");
					}
					// The drawing icons are a fixed list of id, name, image, shape (Line or Poly),
					// line color and, for Poly, a fill color, in the same '~' and ',' layout as
					// the marker list.
					StringBuilder drawingIcons = new StringBuilder();
					drawingIcons.Append("2,Trail,TrailLine.png,Line,#CCB05F");
					drawingIcons.Append("~");
					drawingIcons.Append("1,Property Boundary,PropertyPoly.png,Poly,#FF0000,");
					drawingIcons.Append("~");
					drawingIcons.Append("5,Stream,StreamLine.png,Line,#0026FF");
					drawingIcons.Append("~");
					drawingIcons.Append("3,Food Plot,FoodPlotPoly.png,Poly,#007F0E,#4CFF00");
					drawingIcons.Append("~");
					drawingIcons.Append("6,Road,RoadLine.png,Line,#A0A0A0");
					drawingIcons.Append("~");
					drawingIcons.Append("7,Water,waterpoly.png,Poly,#0026FF,#0094FF");
					drawingIcons.Append("~");
					drawingIcons.Append("8,Custom Line,OtherLine.png,Line,#FFD800");
					drawingIcons.Append("~");
					drawingIcons.Append("9,Custom Outline,OtherPoly.png,Poly,#FFD800,#FFE97F");
					// hideToolbars runs only when defineDrawingIcons returns a non-empty value
					// from the page.
					if (!string.IsNullOrEmpty(await ExecuteScriptForValue("defineDrawingIcons(\"" + drawingIcons.ToString() + "\");")))
					{
						await ExecuteScript("hideToolbars()");
					}
					break;
				}
				case "getMapCollection":
				{
					// The marker size preference, "32" when unset, is sent before any marker is
					// placed.
					await ExecuteScript("sizeMarkersDefaultSize(\"" + EncodeJsString(UserPrefs.GetInstance().Get("MarkerSize", "32")) + "\");");
					calbemexMapViewDataSet.LoadSiteBySiteId(currentSiteId);
					// These defaults are sent whenever the site row is missing or lacks a stored
					// latitude or map type.
					int defaultLatitude = 38;
					int defaultLongitude = -92;
					int defaultZoom = 4;
					if (calbemexMapViewDataSet.Site.Rows.Count > 0)
					{
						CalbemexMapViewDataSet.SiteRow siteRow = calbemexMapViewDataSet.Site[0];
						// The stored center is used only when latitude and map type are both
						// non-null; longitude and zoom level are then read from the same row.
						if (!calbemexMapViewDataSet.Site[0].Isonline_last_pos_latitudeNull() && !calbemexMapViewDataSet.Site[0].Isonline_maptypeNull())
						{
							string[] centerParts = new string[7]
							{
								"setCenter(",
								null,
								null,
								null,
								null,
								null,
								null
							};
							double online_last_pos_latitude = siteRow.online_last_pos_latitude;
							// The invariant culture keeps a comma decimal separator out of the
							// setCenter argument list. The same applies to the placeMarker and
							// point values below.
							centerParts[1] = online_last_pos_latitude.ToString(CultureInfo.InvariantCulture);
							centerParts[2] = ", ";
							double online_last_pos_longitude = siteRow.online_last_pos_longitude;
							centerParts[3] = online_last_pos_longitude.ToString(CultureInfo.InvariantCulture);
							centerParts[4] = ", ";
							int online_zoom_level = siteRow.online_zoom_level;
							centerParts[5] = online_zoom_level.ToString();
							centerParts[6] = ");";
							script = string.Concat(centerParts);
							await ExecuteScript(script);
						}
						else
						{
							script = "setCenter(" + defaultLatitude + ", " + defaultLongitude + ", " + defaultZoom + ");";
							await ExecuteScript(script);
						}
						calbemexMapViewDataSet.LoadLocationBySiteId(currentSiteId);
						if (calbemexMapViewDataSet.Location.Rows.Count > 0)
						{
							foreach (CalbemexMapViewDataSet.LocationRow locationRow in calbemexMapViewDataSet.Location.Rows)
							{
								// Locations lacking latitude, longitude or marker image place
								// nothing; a lock_ind of 1 sends "true", and null or any other
								// value sends "false".
								if (!locationRow.IslatitudeNull() && !locationRow.IslongitudeNull() && !locationRow.Ismarker_imageNull())
								{
									string lockValue = "false";
									if (!locationRow.IsNull("lock_ind") && locationRow.lock_ind == 1)
									{
										lockValue = "true";
									}
									script = "placeMarker(\"" + EncodeJsString(locationRow.location_id) + "\", " + locationRow.latitude.ToString(CultureInfo.InvariantCulture) + ", " + locationRow.longitude.ToString(CultureInfo.InvariantCulture) + ", \"" + EncodeJsString(locationRow.marker_image) + "\", \"" + EncodeJsString(locationRow.location_name) + "\", \"true\", \"" + lockValue + "\");";
									await ExecuteScript(script);
								}
							}
						}
						// Each drawing's points are loaded into a second data set and written as
						// an array such as [{ "lat":1.5, "long":-2 }].
						calbemexMapViewDataSet.LoadDrawingBySiteId(currentSiteId);
						CalbemexMapViewDataSet drawingPointDataSet = new CalbemexMapViewDataSet();
						foreach (CalbemexMapViewDataSet.DrawingRow drawingRow in calbemexMapViewDataSet.Drawing.Rows)
						{
							drawingPointDataSet.LoadDrawingPointByDrawingId(drawingRow.drawing_id);
							string points = "[";
							foreach (CalbemexMapViewDataSet.Drawing_PointRow pointRow in drawingPointDataSet.Drawing_Point.Rows)
							{
								points = points + "{ \"lat\":" + pointRow.latitude.ToString(CultureInfo.InvariantCulture) + ", \"long\":" + pointRow.longitude.ToString(CultureInfo.InvariantCulture) + " },";
							}
							// Removes the trailing comma; with no points the array stays "[]".
							points = points.TrimEnd(',');
							points += "]";
							// drawing_type_id 1 is drawn as a polyline and 2 as a filled polygon;
							// other types are skipped.
							if (drawingRow.drawing_type_id == 1)
							{
								script = "buildAndRecreatePolyline(" + points + ", \"" + EncodeJsString(drawingRow.line_color) + "\", \"" + EncodeJsString(drawingRow.drawing_id) + "\");";
								await ExecuteScript(script);
							}
							else if (drawingRow.drawing_type_id == 2)
							{
								script = "buildAndCreateFilledPolygonAt(" + points + ", \"" + EncodeJsString(drawingRow.drawing_id) + "\", true, \"" + EncodeJsString(drawingRow.fill_color) + "\", \"" + EncodeJsString(drawingRow.line_color) + "\");";
								await ExecuteScript(script);
							}
						}
						// The center is sent again after all markers and drawings are added, with
						// the same stored-or-default rule as before.
						if (!calbemexMapViewDataSet.Site[0].Isonline_last_pos_latitudeNull() && !calbemexMapViewDataSet.Site[0].Isonline_maptypeNull())
						{
							string[] centerParts2 = new string[7]
							{
								"setCenter(",
								null,
								null,
								null,
								null,
								null,
								null
							};
							double online_last_pos_latitude2 = siteRow.online_last_pos_latitude;
							centerParts2[1] = online_last_pos_latitude2.ToString(CultureInfo.InvariantCulture);
							centerParts2[2] = ", ";
							double online_last_pos_longitude2 = siteRow.online_last_pos_longitude;
							centerParts2[3] = online_last_pos_longitude2.ToString(CultureInfo.InvariantCulture);
							centerParts2[4] = ", ";
							int online_zoom_level2 = siteRow.online_zoom_level;
							centerParts2[5] = online_zoom_level2.ToString();
							centerParts2[6] = ");";
							script = string.Concat(centerParts2);
							await ExecuteScript(script);
						}
						else
						{
							script = "setCenter(" + defaultLatitude + ", " + defaultLongitude + ", " + defaultZoom + ");";
							await ExecuteScript(script);
						}
					}
					else
					{
						// With no site row only the default center is sent, and no markers or
						// drawings are loaded.
						script = "setCenter(" + defaultLatitude + ", " + defaultLongitude + ", " + defaultZoom + ");";
						await ExecuteScript(script);
					}
					break;
				}
				case "updateOnlineLocation":
					// Unlike setUpNewLocation, insertMarker gets an empty location id here.
					insertMarker(actionValue, "");
					break;
				case "deleteOnlineLocation":
					deleteOnlineLocation(actionValue, true);
					break;
				// Polylines and polygons are both removed through deletePoly.
				case "deletePolyline":
					deletePoly(actionValue);
					break;
				case "deletePolygon":
					deletePoly(actionValue);
					break;
				case "updateMapView":
					updateMap(actionValue);
					break;
				case "savePolyLine":
					// The second argument becomes drawingTypeId: 1 for a line and 2 for a polygon,
					// the same values used as drawing_type_id when redrawing.
					await updatePolyline(actionValue, 1);
					break;
				case "savePolygon":
					await updatePolyline(actionValue, 2);
					break;
				case "setMarkerSize":
					// The payload is stored as given and read back by getMapCollection on the next
					// load.
					UserPrefs.GetInstance().Set("MarkerSize", actionValue);
					break;
				}
			}
		}

		/// <summary>
		/// Serves the second map page with the same message format; replies go through
		/// ExecuteBuckPatternScript, an empty action is ignored, and an unknown action shows a
		/// message box.
		/// </summary>
		private async void buckPatternWebView2_WebMessageReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs eventArgs)
		{
			CalbemexMapViewDataSet calbemexMapViewDataSet = new CalbemexMapViewDataSet();
			CalbemexMapViewDataSet sitesDataSet = new CalbemexMapViewDataSet();
			string message = eventArgs.TryGetWebMessageAsString();
			if (string.IsNullOrEmpty(message))
			{
				return;
			}
			Tuple<string, string, string> actionValues = GetActionValues(message);
			string script = string.Empty;
			string messageType = actionValues.Item1;
			string action = actionValues.Item2;
			string actionValue = actionValues.Item3;
			if (messageType.Equals("sendWebMessage"))
			{
				switch (action)
				{
				case "":
					break;
				case "alert":
					MessageBox.Show(actionValue);
					// After showing the payload, the handler sends an alert action back to the
					// page.
					await ExecuteBuckPatternScript("runMapAction(\"alert\", \"test\");");
					break;
				case "getMapCollection":
				{
					int defaultLatitude = 50;
					int defaultLongitude = -91;
					int defaultZoom = 4;
					// All markers are removed once, before the site loop, so markers from every
					// site drawn below stay on the page together.
					await ExecuteBuckPatternScript("deleteAllMarkers();");
					Dictionary<string, string> siteIds = new Dictionary<string, string>();
					// The payload is keyword~start~end; only the keyword is used, and only when
					// there are exactly three parts, otherwise an empty keyword is passed. An
					// empty payload skips the lookup.
					if (actionValue.Length > 0)
					{
						string keywordValue = string.Empty;
						string[] filterParts = actionValue.Split('~');
						if (filterParts.Length == 3)
						{
							keywordValue = filterParts[0];
						}
						_ = new TimelineInfo();
						// The site ids come from timeline info built for the keyword under
						// calbemexImgPath.
						siteIds = CalbemexMapViewDataSet.GetImageDataForKeywordChosenValueAsTimelineInfo(calbemexImgPath, "", "", keywordValue).getSites();
					}
					// With no site found the current site is used; Add into the empty dictionary
					// fails only for a null key, and the message box then shows the error.
					if (siteIds.Count == 0)
					{
						try
						{
							siteIds.Add(currentSiteId, currentSiteId);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
						}
					}
					foreach (KeyValuePair<string, string> thisSiteId in siteIds)
					{
						string siteNames = string.Empty;
						calbemexMapViewDataSet.LoadSiteBySiteId(thisSiteId.Value);
						if (calbemexMapViewDataSet.Site.Rows.Count > 0)
						{
							CalbemexMapViewDataSet.SiteRow siteRow = calbemexMapViewDataSet.Site[0];
							if (!calbemexMapViewDataSet.Site[0].Isonline_last_pos_latitudeNull() && !calbemexMapViewDataSet.Site[0].Isonline_maptypeNull())
							{
								string[] centerParts = new string[7]
								{
									"setCenter(",
									null,
									null,
									null,
									null,
									null,
									null
								};
								double online_last_pos_latitude = siteRow.online_last_pos_latitude;
								centerParts[1] = online_last_pos_latitude.ToString(CultureInfo.InvariantCulture);
								centerParts[2] = ", ";
								double online_last_pos_longitude = siteRow.online_last_pos_longitude;
								centerParts[3] = online_last_pos_longitude.ToString(CultureInfo.InvariantCulture);
								centerParts[4] = ", ";
								int online_zoom_level = siteRow.online_zoom_level;
								centerParts[5] = online_zoom_level.ToString();
								centerParts[6] = ");";
								script = string.Concat(centerParts);
								await ExecuteBuckPatternScript(script);
							}
							else
							{
								script = "setCenter(" + defaultLatitude + ", " + defaultLongitude + ", " + defaultZoom + ");";
								await ExecuteBuckPatternScript(script);
							}
							sitesDataSet.GetAllSitesInPath(calbemexImgPath);
							if (sitesDataSet.Site.Rows.Count > 0)
							{
								foreach (CalbemexMapViewDataSet.SiteRow row in sitesDataSet.Site.Rows)
								{
									// Only rows whose favorite_ind is null and whose site_id
									// equals this site, ignoring case, are drawn; every other row
									// is skipped.
									if (!row.Isfavorite_indNull() || string.Compare(row.site_id, thisSiteId.Value, ignoreCase: true) != 0)
									{
										continue;
									}
									siteNames = siteNames + "~" + row.site_name + "$" + row.site_id;
									calbemexMapViewDataSet.LoadLocationBySiteId(row.site_id);
									if (calbemexMapViewDataSet.Location.Rows.Count > 0)
									{
										foreach (CalbemexMapViewDataSet.LocationRow locationRow in calbemexMapViewDataSet.Location.Rows)
										{
											if (!locationRow.IslatitudeNull() && !locationRow.IslongitudeNull() && !locationRow.Ismarker_imageNull())
											{
												// Unlike the main map, the last placeMarker argument
												// here is the site id rather than a lock flag.
												string[] markerParts = new string[13]
												{
													"placeMarker(\"",
													EncodeJsString(locationRow.location_id),
													"\", ",
													null,
													null,
													null,
													null,
													null,
													null,
													null,
													null,
													null,
													null
												};
												double latitude = locationRow.latitude;
												markerParts[3] = latitude.ToString(CultureInfo.InvariantCulture);
												markerParts[4] = ", ";
												double longitude = locationRow.longitude;
												markerParts[5] = longitude.ToString(CultureInfo.InvariantCulture);
												markerParts[6] = ", \"";
												markerParts[7] = EncodeJsString(locationRow.marker_image);
												markerParts[8] = "\", \"";
												markerParts[9] = EncodeJsString(locationRow.location_name);
												markerParts[10] = "\", \"true\", \"";
												markerParts[11] = EncodeJsString(row.site_id);
												markerParts[12] = "\");";
												script = string.Concat(markerParts);
												await ExecuteBuckPatternScript(script);
											}
										}
									}
								}
							}
							// Drawings follow the same point-array and type 1 or 2 rules as the
							// main map.
							calbemexMapViewDataSet.LoadDrawingBySiteId(thisSiteId.Value);
							CalbemexMapViewDataSet drawingPointDataSet = new CalbemexMapViewDataSet();
							foreach (CalbemexMapViewDataSet.DrawingRow drawingRow in calbemexMapViewDataSet.Drawing.Rows)
							{
								drawingPointDataSet.LoadDrawingPointByDrawingId(drawingRow.drawing_id);
								string points = "[";
								foreach (CalbemexMapViewDataSet.Drawing_PointRow pointRow in drawingPointDataSet.Drawing_Point.Rows)
								{
									string[] pointParts = new string[6] { points, "{ \"lat\":", null, null, null, null };
									double latitude = pointRow.latitude;
									pointParts[2] = latitude.ToString(CultureInfo.InvariantCulture);
									pointParts[3] = ", \"long\":";
									double longitude = pointRow.longitude;
									pointParts[4] = longitude.ToString(CultureInfo.InvariantCulture);
									pointParts[5] = " },";
									points = string.Concat(pointParts);
								}
								// As in the main map, the trailing comma is removed.
								points = points.TrimEnd(',');
								points += "]";
								if (drawingRow.drawing_type_id == 1)
								{
									script = "buildAndRecreatePolyline(" + points + ", \"" + EncodeJsString(drawingRow.line_color) + "\", \"" + EncodeJsString(drawingRow.drawing_id) + "\");";
									await ExecuteBuckPatternScript(script);
								}
								else if (drawingRow.drawing_type_id == 2)
								{
									script = "buildAndCreateFilledPolygonAt(" + points + ", \"" + EncodeJsString(drawingRow.drawing_id) + "\", true, \"" + EncodeJsString(drawingRow.fill_color) + "\", \"" + EncodeJsString(drawingRow.line_color) + "\");";
									await ExecuteBuckPatternScript(script);
								}
							}
							if (!calbemexMapViewDataSet.Site[0].Isonline_last_pos_latitudeNull() && !calbemexMapViewDataSet.Site[0].Isonline_maptypeNull())
							{
								string[] centerParts2 = new string[7]
								{
									"setCenter(",
									null,
									null,
									null,
									null,
									null,
									null
								};
								double online_last_pos_latitude2 = siteRow.online_last_pos_latitude;
								centerParts2[1] = online_last_pos_latitude2.ToString(CultureInfo.InvariantCulture);
								centerParts2[2] = ", ";
								double online_last_pos_longitude2 = siteRow.online_last_pos_longitude;
								centerParts2[3] = online_last_pos_longitude2.ToString(CultureInfo.InvariantCulture);
								centerParts2[4] = ", ";
								int online_zoom_level2 = siteRow.online_zoom_level;
								centerParts2[5] = online_zoom_level2.ToString();
								centerParts2[6] = ");";
								script = string.Concat(centerParts2);
								await ExecuteBuckPatternScript(script);
							}
							else
							{
								script = "setCenter(" + defaultLatitude + ", " + defaultLongitude + ", " + defaultZoom + ");";
								await ExecuteBuckPatternScript(script);
							}
						}
						else
						{
							// A site id with no site row still sends the default center, and the
							// loop moves on to the next site.
							script = "setCenter(" + defaultLatitude + ", " + defaultLongitude + ", " + defaultZoom + ");";
							await ExecuteBuckPatternScript(script);
						}
					}
					break;
				}
				case "retrieveHitListValues":
					await retrieveHitListValues(actionValue);
					break;
				case "retrieveTAB":
					await retrieveTAB(actionValue);
					break;
				case "retrieveQuickSearch":
					await retrieveQuickSearch();
					break;
				default:
					// Any action not listed shows its name in a message box.
					MessageBox.Show("Missing Action Type: " + action);
					break;
				}
			}
		}
		/// <summary>
		/// Splits on '&amp;', compares each pair's key with valueWanted ignoring case, and returns
		/// the unescaped value of the first match: for "name=Ridge%20Top&amp;id=-3" and "NAME" it
		/// gives "Ridge Top". No match returns an empty string; a matching pair must contain '=',
		/// or GetValue(1) throws.
		/// </summary>
		private string getQueryValueFromString(string queryValues, string valueWanted)
		{
			string result = string.Empty;
			string[] pairs = queryValues.Split('&');
			foreach (string pair in pairs)
			{
				if (string.Compare(pair.Split('=').GetValue(0).ToString().ToUpper(CultureInfo.InvariantCulture), valueWanted.ToUpper(CultureInfo.InvariantCulture), ignoreCase: true, CultureInfo.InvariantCulture) == 0)
				{
					result = Microsoft.JScript.GlobalObject.unescape(pair.Split('=').GetValue(1)).ToString();
					break;
				}
			}
			return result;
		}
		private static string EncodeJsString(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			StringBuilder encoded = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				switch (c)
				{
				case '\\':
					encoded.Append("\\\\");
					break;
				case '"':
					encoded.Append("\\\"");
					break;
				case '\'':
					encoded.Append("\\'");
					break;
				default:
					if (c < ' ' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
					{
						encoded.AppendFormat(CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c);
					}
					else
					{
						encoded.Append(c);
					}
					break;
				}
			}
			return encoded.ToString();
		}
		/// <summary>
		/// Loads an XML forecast for queryString from a remote weather service, selects every
		/// forecastday under simpleforecast and shows each one's inner XML in its own message box.
		/// Any failure, network or parse, is swallowed and shows nothing.
		/// </summary>
		private void displayForecastWundergroundWeather(string queryString)
		{
			try
			{
				XPathNodeIterator forecastDays = new XPathDocument("http://api.wunderground.com/auto/wui/geo/ForecastXML/index.xml?query=" + queryString).CreateNavigator().Select("//simpleforecast//forecastday");
				while (forecastDays.MoveNext())
				{
					MessageBox.Show(forecastDays.Current.InnerXml);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Returns true only if a response arrives within 3 seconds; any exception, including an
		/// HTTP error status, gives false. The response is closed at once.
		/// </summary>
		private bool testUrl(string url)
		{
			try
			{
				WebRequest webRequest = WebRequest.Create(new Uri(url));
				webRequest.Timeout = 3000;
				webRequest.GetResponse().Close();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Builds the hit list for the keyword whose name equals quickSearchValue, ignoring case.
		/// Each possible value, in sort_order, becomes "value  (N images)$id", where N sums the
		/// per-location counts: counts 3 and 2 give "Buck  (5 images)$id". Entries are joined with
		/// '~' and the leading '~' is removed.
		/// </summary>
		private async System.Threading.Tasks.Task retrieveHitListValues(string quickSearchValue)
		{
			string hitListValues = string.Empty;
			CalbemexMapViewDataSet calbemexMapViewDataSet = new CalbemexMapViewDataSet();
			calbemexMapViewDataSet.LoadKeywordDefinitions();
			foreach (CalbemexMapViewDataSet.KeywordRow keywordRow in calbemexMapViewDataSet.Keyword.Rows)
			{
				Keyword keyword = new Keyword();
				keyword.Name = keywordRow.name;
				keyword.KeywordType = Keyword.KeywordTypeStringToEnum(keywordRow.keyword_type);
				if (string.Compare(quickSearchValue, keyword.Name, ignoreCase: true) == 0)
				{
					// The keyword_id is quoted in the filter, so it is compared as text.
					DataRow[] possibleValueRows = calbemexMapViewDataSet.Keyword_Possible_Value.Select($"keyword_id = '{keywordRow.keyword_id}'", "sort_order", DataViewRowState.CurrentRows);
					foreach (DataRow dataRow in possibleValueRows)
					{
						CalbemexMapViewDataSet.Keyword_Possible_ValueRow keyword_Possible_ValueRow = (CalbemexMapViewDataSet.Keyword_Possible_ValueRow)dataRow;
						Dictionary<string, int> countOfImagesPerLocationIdForKeywordChosenValue = CalbemexMapViewDataSet.GetCountOfImagesPerLocationIdForKeywordChosenValue(keyword_Possible_ValueRow.keyword_possible_value_id);
						int imageCount = 0;
						foreach (string locationId in countOfImagesPerLocationIdForKeywordChosenValue.Keys)
						{
							imageCount += countOfImagesPerLocationIdForKeywordChosenValue[locationId];
						}
						PossibleValue possibleValue = default(PossibleValue);
						hitListValues = hitListValues + "~" + keyword_Possible_ValueRow.possible_value + "  (" + imageCount + " images)$" + keyword_Possible_ValueRow.keyword_possible_value_id;
						possibleValue.ValueString = keyword_Possible_ValueRow.possible_value;
						possibleValue.IsHidden = keyword_Possible_ValueRow.hidden;
					}
				}
				if (hitListValues.Length > 0 && hitListValues.Substring(0, 1).ToString().CompareTo("~") == 0)
				{
					hitListValues = hitListValues.Substring(1, hitListValues.Length - 1);
				}
				// This call sits inside the keyword loop, so buildTabControls is sent once per
				// keyword row with the list built up to that point.
				string script = "runMapAction(\"buildTabControls\", \"" + EncodeJsString(hitListValues) + "\");";
				await ExecuteBuckPatternScript(script);
			}
		}
		/// <summary>
		/// Loads timeline and location data for a keyword~start~end filter and sends loadTAB with
		/// the user name, the timeline's min and max dates and the matching locations.
		/// </summary>
		private async System.Threading.Tasks.Task retrieveTAB(string filterValue)
		{
			TimelineInfo timelineInfo = new TimelineInfo();
			string keywordValue = string.Empty;
			string startDateText = string.Empty;
			string endDateText = string.Empty;
			DateTime startDate;
			DateTime endDate;
			// Keeps SitePath up to and including its last backslash: "C:\Photos\Farm" gives
			// "C:\Photos\"; with no backslash the result is empty.
			string folderPath = CurrentSite.SitePath.Substring(0, CurrentSite.SitePath.LastIndexOf("\\") + 1);
			string[] filterParts = filterValue.Split('~');
			if (filterParts.Length == 3)
			{
				keywordValue = filterParts[0];
				startDateText = filterParts[1];
				endDateText = filterParts[2];
			}
			ArrayList locationList;
			// Dates are parsed with the current culture; both must parse for the date-limited
			// queries, otherwise the keyword-only overloads are used.
			if (DateTime.TryParse(startDateText, out startDate) && DateTime.TryParse(endDateText, out endDate))
			{
				timelineInfo = CalbemexMapViewDataSet.GetImageDataForKeywordChosenValueAsTimelineInfo(folderPath, "", "", keywordValue, startDate, endDate);
				locationList = CalbemexMapViewDataSet.GetImageDataForKeywordChosenValue(folderPath, "", "", keywordValue, startDate, endDate);
			}
			else
			{
				timelineInfo = CalbemexMapViewDataSet.GetImageDataForKeywordChosenValueAsTimelineInfo(folderPath, "", "", keywordValue);
				locationList = CalbemexMapViewDataSet.GetImageDataForKeywordChosenValue(folderPath, "", "", keywordValue);
			}
			timelineInfo.getXml(true, false);
			ArrayList events = timelineInfo.getXml(false, false);
			ArrayList hourlyEvents = timelineInfo.getXml(false, true);
			string allEventsXml = "<data>";
			foreach (string item in events)
			{
				allEventsXml = allEventsXml + "<event " + item + "/event>";
			}
			allEventsXml += "</data>";
			string eventsXml = "<data>";
			foreach (string item in events)
			{
				eventsXml = eventsXml + "<event " + item + "/event>";
			}
			eventsXml += "</data>";
			string hourlyEventsXml = "<data>";
			foreach (string item in hourlyEvents)
			{
				hourlyEventsXml = hourlyEventsXml + "<event " + item + "/event>";
			}
			hourlyEventsXml += "</data>";
			string locations = string.Empty;
			// Locations are joined with '%' and the leading '%' is cut, so an empty list gives an
			// empty string.
			foreach (string location in locationList)
			{
				locations = locations + "%" + location;
			}
			if (locations.Length > 0)
			{
				locations = locations.Substring(1, locations.Length - 1);
			}
			string script = "loadTAB(\"" + EncodeJsString(Environment.UserName) + "\", \"" + timelineInfo.getMinDate() + "\", \"" + timelineInfo.getMaxDate() + "\", \"" + EncodeJsString(locations) + "\");";
			await ExecuteBuckPatternScript(script);
		}
		/// <summary>
		/// Saves a line or polygon sent as '&amp;'-joined name=value pairs. Keys match ignoring
		/// case, unknown keys are ignored, and missing colors keep the defaults 666666 and 11aaaa.
		/// </summary>
		private async System.Threading.Tasks.Task updatePolyline(string polylineValues, short drawingTypeId)
		{
			string id = string.Empty;
			string lineColor = "666666";
			string fillColor = "11aaaa";
			string value = string.Empty;
			string lineVertices = string.Empty;
			string drawingID = string.Empty;
			string[] pairs = polylineValues.Split('&');
			foreach (string pair in pairs)
			{
				// Each pair must contain '='; its value is unescaped before the key is checked.
				value = Microsoft.JScript.GlobalObject.unescape(pair.Split('=').GetValue(1)).ToString();
				switch (pair.Split('=').GetValue(0).ToString().ToUpper(CultureInfo.InvariantCulture))
				{
				case "ID":
					id = value;
					break;
				case "LINECOLOR":
					lineColor = value;
					break;
				case "FILLCOLOR":
					fillColor = value;
					break;
				case "LATITUDE":
					Convert.ToDouble(value, CultureInfo.InvariantCulture);
					break;
				case "LONGITUDE":
					Convert.ToDouble(value, CultureInfo.InvariantCulture);
					break;
				// A trailing '~' is removed from the vertex list, so "1,2~3,4~" becomes "1,2~3,4";
				// an empty VERTICES value makes Substring throw.
				case "VERTICES":
					lineVertices = value;
					if (string.Compare(lineVertices.Substring(lineVertices.Length - 1, 1), "~", ignoreCase: true, CultureInfo.InvariantCulture) == 0)
					{
						lineVertices = lineVertices.Substring(0, lineVertices.Length - 1);
					}
					break;
				}
			}
			CalbemexMapViewDataSet calbemexMapViewDataSet = new CalbemexMapViewDataSet();
			calbemexMapViewDataSet.LoadDrawingBySiteId(currentSiteId);
			// drawingTypeId 1 saves through UpdatePolyline and any other value through
			// UpdatePolygon; the returned drawing id keys the vertices written below.
			drawingID = ((drawingTypeId != 1) ? calbemexMapViewDataSet.UpdatePolygon(currentSiteId, id, lineColor, fillColor, true) : calbemexMapViewDataSet.UpdatePolyline(currentSiteId, id, lineColor, true));
			// An id beginning with '-' gets a changeId call on the main map, giving the page the
			// returned drawing id.
			if (id.StartsWith("-", StringComparison.InvariantCultureIgnoreCase))
			{
				string script = "changeId(\"" + EncodeJsString(id) + "\", \"" + EncodeJsString(drawingID) + "\");";
				await ExecuteScript(script);
			}
			calbemexMapViewDataSet.LoadDrawingPointByDrawingId(drawingID);
			// The drawing's old vertices are deleted before the new list is written, so a save
			// replaces the stored points rather than adding to them.
			calbemexMapViewDataSet.DeletePolyVertices(drawingID);
			calbemexMapViewDataSet.UpdateVertices(drawingID, lineVertices);
		}
		/// <summary>
		/// Sends the page the names of every Character or Text keyword, sorted by name and joined
		/// with '~'; other keyword types are left out. The quick search panel is made visible
		/// before the list is built.
		/// </summary>
		private async System.Threading.Tasks.Task retrieveQuickSearch()
		{
			string quickSearchValues = string.Empty;
			CalbemexMapViewDataSet calbemexMapViewDataSet = new CalbemexMapViewDataSet();
			calbemexMapViewDataSet.LoadKeywordDefinitions();
			// With CaseSensitive false, the name sort and comparisons on this data set ignore
			// case.
			calbemexMapViewDataSet.CaseSensitive = false;
			quickSearchTopPanelMapView.Visible = true;
			ArrayList arrayList = new ArrayList();
			CalbemexMapViewDataSet.KeywordRow[] keywordRows = calbemexMapViewDataSet.Keyword.Select("", "name") as CalbemexMapViewDataSet.KeywordRow[];
			string script;
			for (int i = 0; i < keywordRows.Length; i++)
			{
				switch (Keyword.KeywordTypeStringToEnum(keywordRows[i].keyword_type))
				{
				case KeywordTypeEnum.Character:
				case KeywordTypeEnum.Text:
					quickSearchValues = quickSearchValues + "~" + keywordRows[i].name;
					arrayList.Add(keywordRows[i]);
					break;
				}
			}
			if (quickSearchValues.Length > 0)
			{
				quickSearchValues = quickSearchValues.Substring(1, quickSearchValues.Length - 1);
			}
			script = "runMapAction(\"buildQuickSearch\", \"" + EncodeJsString(quickSearchValues) + "\");";
			await ExecuteBuckPatternScript(script);
		}
	}
}
