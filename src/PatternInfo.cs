/*
 * Describes one pattern: its name, type, activation, light and preprocessing settings, fixture
 * setting and a display thumbnail. Identity, ids, prefixes and folder paths all delegate to the
 * attached PatternIndex, which is not serialized. An instance read from JSON therefore has a null
 * PatternIndex until one is assigned, and those calls, Clone and Equals fail before then.
 */
using Aurora.View;
using Newtonsoft.Json;
using System;

namespace VisionCommon
{
    public class PatternInfo : NotifyPropertyChangedBase, ICloneable
    {
        public string PatternName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public LightInfo LightInfo { get; set; } = new LightInfo();
        public PreProcessingParam PreProcParam { get; set; } = new PreProcessingParam();
        public FixtureSetting FixtureSetting { get; set; } = new FixtureSetting();

        private bool _IsActivated = true;
        public bool IsActivated
        {
            get => _IsActivated;
            // Goes through SetProperty from the base class, unlike the plain auto-properties here.
            set => SetProperty(ref _IsActivated, value);
        }

        public ePatternType PatternType { get; set; }

        [JsonIgnore]
        public PatternIndex PatternIndex { get; set; }

        [JsonIgnore]
        public int MilSystemId { get; set; }

        /// <summary>
        /// Each new instance, every clone included, creates its own default thumbnail; Clone does
        /// not copy the current one.
        /// </summary>
        [JsonIgnore]
        public System.Drawing.Bitmap Thumbnail { get; set; } = ThumbnailUtil.GetDefaultImage();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public string GetPatternDirectoryPath()
        {
            return this.PatternIndex.GetPatternDirectoryPath();
        }

        public string GetSubPatternDirectoryPath()
        {
            return this.PatternIndex.GetSubPatternDirectoryPath();
        }

        public PatternIndex GetPatternIndex()
        {
            return this.PatternIndex;
        }

        public string GetFullId()
        {
            return this.ToString();
        }

        public override string ToString()
        {
            return this.PatternIndex.ToString();
        }

        public string GetPrefix()
        {
            return this.PatternIndex.GetPrefix();
        }

        public string GetPatternIdPrefix()
        {
            return this.PatternIndex.GetPatternIdPrefix();
        }

        public int GetPatternId()
        {
            return this.PatternIndex.PatternId;
        }

        public void SetPatternId(int patternId)
        {
            this.PatternIndex.PatternId = patternId;
        }

        public int GetPatternSubId()
        {
            return this.PatternIndex.PatternSubId;
        }

        public void SetPatternSubId(int patternSubId)
        {
            this.PatternIndex.PatternSubId = patternSubId;
        }

        public bool IsMainPattern(string idPrefix)
        {
            // Example: with prefix 1_2_3_4_ from GetPatternIdPrefix, id 1_2_3_4_0 is the main
            // pattern and 1_2_3_4_2 a sub pattern, while id 1_2_3_5_0 matches neither.
            return (this.GetFullId().StartsWith(idPrefix) == true && this.PatternIndex.PatternSubId == PatternConstants.MAIN_PATTERN_INDEX);
        }

        public bool IsSubPattern(string idPrefix)
        {
            return (this.GetFullId().StartsWith(idPrefix) == true && this.PatternIndex.PatternSubId != PatternConstants.MAIN_PATTERN_INDEX);
        }

        public bool IsRegistered()
        {
            // A pattern counts as registered once its type is anything but None.
            return this.PatternType != ePatternType.None;
        }

        public object Clone()
        {
            // LightInfo, preprocessing, fixture setting and index are cloned; PropertyChanged
            // subscribers are not carried over to the new object.
            return new PatternInfo()
            {
                IsActivated = this.IsActivated,

                PatternType = this.PatternType,
                PatternName = this.PatternName,
                Description = this.Description,
                LightInfo = this.LightInfo.Clone(),
                PatternIndex = this.PatternIndex.Clone() as PatternIndex,
                MilSystemId = this.MilSystemId,
                PreProcParam = this.PreProcParam.Clone(),
                FixtureSetting = this.FixtureSetting.Clone() as FixtureSetting
            };
        }

        /// <summary>
        /// Equality and hash depend only on PatternIndex, so two infos with different names or
        /// settings but the same index are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
                return false;
            else
                return this.PatternIndex.Equals((obj as PatternInfo).PatternIndex);
        }

        public override int GetHashCode()
        {
            return this.PatternIndex.GetHashCode();
        }
    }
}
