/*
 * Holds one employee's coverage facts for a single month as flags and derives two report codes
 * from them, each worked out on first read and then cached. Both constructors set most flags to
 * false, and the second also copies the offer method and affordability calculation method from a
 * CAffordableCareAct. Set every flag before reading CoverageCode or SafeHarborCode, because once a
 * code is non-empty the getter returns it unchanged. If no branch matches, the code stays empty
 * and is worked out again on the next read.
 */
using System;
using SelleNex.KYSSEntities;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.JobHelpers
{
    public class CoverageData
    {
        /// <summary>
        /// Cache for CoverageCode. Empty means either not yet computed or no branch matched, so
        /// both cases lead to a fresh evaluation.
        /// </summary>
        private string _coverageCode = "";
        private string _safeHarborCode = "";

        /// <summary>
        /// Leaves offerMethod and calculationMethod as empty strings, so none of the three
        /// calculationMethod branches in SafeHarborCode can match until a caller assigns a method.
        /// </summary>
        public CoverageData()
        {
            coverageMetRequirements = false;
            coverageWasAffordable = false;
            coverageWasOffered = false;
            spouseCoverageOffered = false;
            dependentCoverageOffered = false;
            employeeCost = 0;
            fullTimeEmployee = false;
            offerMethod = "";
            receivedCoverage = false;
            selfInsured = false;
            thirdPartyInsuranceOffered = false;
            isOnCobra = false;
            isTerminated = false;
            isTerminatedPreviousYear = false;
            partialMonth = false;
            partTimeEmployee = false;
            calculationMethod = "";
            conditionalCoverage = false;
            isInInitialPeriod = false;
            minimumEssentialCoverage = false;
            minimumValue = false;
            waivedCoverage = false;
        }

        /// <summary>
        /// aca is dereferenced here and must not be null. Its two strings are assigned as they are,
        /// so a null AffordabilityCalcMethod reaches EqualsIgnoreCase in SafeHarborCode.
        /// </summary>
        public CoverageData(CAffordableCareAct aca)
        {
            coverageMetRequirements = false;
            coverageWasAffordable = false;
            coverageWasOffered = false;
            spouseCoverageOffered = false;
            dependentCoverageOffered = false;
            employeeCost = 0;
            fullTimeEmployee = false;
            receivedCoverage = false;
            offerMethod = aca.OfferMethod;
            selfInsured = false;
            thirdPartyInsuranceOffered = false;
            isOnCobra = false;
            isTerminated = false;
            isTerminatedPreviousYear = false;
            partialMonth = false;
            partTimeEmployee = false;
            calculationMethod = aca.AffordabilityCalcMethod;
            conditionalCoverage = false;
            isInInitialPeriod = false;
            minimumEssentialCoverage = false;
            minimumValue = false;
            waivedCoverage = false;
        }

        public string id { get; set; }

        public int year { get; set; }

        public int month { get; set; }

        public bool coverageWasOffered { get; set; }

        public bool coverageWasAffordable { get; set; }

        public bool coverageMetRequirements { get; set; }

        public bool spouseCoverageOffered { get; set; }

        public bool dependentCoverageOffered { get; set; }

        public bool conditionalCoverage { get; set; }

        public double employeeCost { get; set; }

        public bool fullTimeEmployee { get; set; }

        public bool hasDependents { get; set; }

        public bool isMarried { get; set; }

        public string offerMethod { get; set; }

        public string calculationMethod { get; set; }

        public bool receivedCoverage { get; set; }

        public bool selfInsured { get; set; }

        public bool thirdPartyInsuranceOffered { get; set; }

        public bool isOnCobra { get; set; }

        public bool isTerminated { get; set; }

        public bool isTerminatedPreviousYear { get; set; }

        public bool partialMonth { get; set; }

        public bool partTimeEmployee { get; set; }

        public bool minimumValue { get; set; }

        public bool minimumEssentialCoverage { get; set; }

        public bool isOfferQualifying { get; set; }

        public bool isOfferPercent { get; set; }

        public bool isOfferTransition { get; set; }

        public bool isOfferQOTransition { get; set; }

        public bool isInInitialPeriod { get; set; }

        public bool waivedCoverage { get; set; }

        public string CoverageCode
        {
            get
            {
                // The branches are tried top-down and the first match wins, so a flag set
                // combination that satisfies several conditions gets the earliest code.
                if (String.IsNullOrEmpty(_coverageCode))
                {
                    // Branch order decides the code: any termination, partial month, missing offer
                    // or missing minimum essential coverage yields 1H before any later branch is
                    // tried, except for an employee terminated in a previous year who received
                    // coverage, who is left for the 1G branch.
                    if (!(isTerminated && receivedCoverage && isTerminatedPreviousYear) &&
                        (isTerminated || partialMonth || (isOnCobra && isTerminated && !isTerminatedPreviousYear) || !coverageWasOffered ||
                        !minimumEssentialCoverage))
                    {
                        // Example: an offered, essential-coverage month with partialMonth true
                        // gives 1H. No later branch is checked.
                        _coverageCode = "1H";
                    }
                    else if ((!isTerminated && !partialMonth && !isOnCobra && !partTimeEmployee && minimumValue &&
                              minimumEssentialCoverage && coverageWasOffered && dependentCoverageOffered && spouseCoverageOffered &&
                              (isOfferQOTransition || isOfferQualifying || (isOfferTransition && year == 2015))))
                    {
                        // Besides a full offer to employee, spouse and dependents, 1A needs a
                        // non-part-time employee and a qualifying or qualifying-transition offer.
                        // A transition offer alone counts only when year is 2015.
                        _coverageCode = "1A";
                    }
                    else if (!isTerminated && !partialMonth && !isOnCobra && minimumEssentialCoverage && minimumValue && coverageWasOffered && !dependentCoverageOffered && !spouseCoverageOffered)
                    {
                        // After 1H fails, the offer flag and essential coverage are known to be
                        // true. So 1B, 1C and 1D are told apart by the dependent and spouse offer
                        // flags, with minimumValue required.
                        _coverageCode = "1B";
                    }
                    else if (!isTerminated && !partialMonth && !isOnCobra && minimumEssentialCoverage && minimumValue && coverageWasOffered && dependentCoverageOffered && !spouseCoverageOffered)
                    {
                        _coverageCode = "1C";
                    }
                    else if (!isTerminated && !partialMonth && !isOnCobra && coverageWasOffered && !dependentCoverageOffered && minimumValue && minimumEssentialCoverage && spouseCoverageOffered && !conditionalCoverage)
                    {
                        // Spouse-only offers with conditionalCoverage set skip 1D and are left for
                        // the 1J branch, which also needs receivedCoverage.
                        _coverageCode = "1D";
                    }
                    else if (!isTerminated && !partialMonth && !isOnCobra && minimumEssentialCoverage && minimumValue && coverageWasOffered && dependentCoverageOffered && spouseCoverageOffered && (!isOfferQualifying || (isOfferQualifying && !coverageWasAffordable || isOfferPercent)) && !conditionalCoverage)
                    {
                        // && binds tighter than ||, so the middle test reads as not qualifying, or
                        // qualifying and unaffordable, or a percent offer. Example: a part-time
                        // employee fails 1A. With a qualifying, affordable, non-percent offer,
                        // that employee also fails this test and falls through.
                        _coverageCode = "1E";
                    }
                    else if (!isTerminated && !partialMonth && !isOnCobra && minimumEssentialCoverage && !minimumValue && (coverageWasOffered || spouseCoverageOffered || dependentCoverageOffered))
                    {
                        // This is reached only when minimumValue is false, because every earlier
                        // non-1H branch requires it.
                        _coverageCode = "1F";
                    }
                    else if (isTerminated && receivedCoverage && isTerminatedPreviousYear)
                    {
                        // Reachable only because the first test excludes a previous-year
                        // termination with received coverage from 1H.
                        _coverageCode = "1G";
                    }
                    else if (minimumValue && minimumEssentialCoverage && coverageWasOffered && receivedCoverage && spouseCoverageOffered && !dependentCoverageOffered && conditionalCoverage)
                    {
                        // These conditional-coverage branches do not test termination or partial
                        // months, since those cases already returned 1H.
                        _coverageCode = "1J";
                    }
                    else if (minimumEssentialCoverage && minimumValue && spouseCoverageOffered && dependentCoverageOffered && conditionalCoverage)
                    {
                        _coverageCode = "1K";
                    }
                    else if (isOfferTransition && year == 2015)
                    {
                        // This is the last fallback. Without it or a match above, the cache stays
                        // empty.
                        _coverageCode = "1I";
                    }
                }
                return _coverageCode;
            }
        }

        public string SafeHarborCode
        {
            get
            {
                if (String.IsNullOrEmpty(_safeHarborCode))
                {
                    // The order sets precedence. Example: a terminated full-time employee who
                    // received coverage gets 2A, because the termination test runs before the 2C
                    // test.
                    if (isInInitialPeriod)
                    {
                        _safeHarborCode = "2D";
                    }
                    else if (partialMonth)
                    {
                        _safeHarborCode = "2B";
                    }
                    else if (isTerminated)
                    {
                        _safeHarborCode = "2A";
                    }
                    else if (thirdPartyInsuranceOffered && !receivedCoverage)
                    {
                        // Applies only when coverage was not received, so a third-party offer that
                        // was taken moves on to the later tests.
                        _safeHarborCode = "2E";
                    }
                    else if (!fullTimeEmployee && !receivedCoverage)
                    {
                        // This shares 2B with partial months, so the two cases cannot be told
                        // apart from the code alone.
                        _safeHarborCode = "2B";
                    }
                    else if (!isOnCobra && coverageWasOffered && receivedCoverage && !waivedCoverage && minimumEssentialCoverage)
                    {
                        // A waived offer skips 2C and moves on to the calculation-method branches.
                        _safeHarborCode = "2C";
                    }
                    else if (calculationMethod.EqualsIgnoreCase("W2") && coverageWasOffered && waivedCoverage)
                    {
                        // 2F, 2G and 2H differ only by calculationMethod, compared with
                        // EqualsIgnoreCase. Each also requires that coverage was offered and
                        // waived.
                        _safeHarborCode = "2F";
                    }
                    else if (calculationMethod.EqualsIgnoreCase("FPL") && coverageWasOffered && waivedCoverage)
                    {
                        _safeHarborCode = "2G";
                    }
                    else if (calculationMethod.EqualsIgnoreCase("PayRate") && coverageWasOffered && waivedCoverage)
                    {
                        _safeHarborCode = "2H";
                    }
                }
                return _safeHarborCode;
            }
            // Assigning a value overrides any cached code. Assigning null or an empty string makes
            // the next read compute the code again from the flags.
            set { _safeHarborCode = value; }
        }
    }

}
